// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture, UIPanel, UIFont, UIAtlas): their state lives in serialized fields.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected int mDepth;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;

    public Color color { get { return mColor; } set { mColor = value; } }
    public float alpha { get { return mColor.a; } set { mColor.a = Mathf.Clamp01(value); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public int width { get { return mWidth; } set { mWidth = value; } }
    public int height { get { return mHeight; } set { mHeight = value; } }

    /// <summary>Snaps the widget to whole pixels.</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y), Mathf.RoundToInt(p.z));
    }
}

public class UILabel : UIWidget
{
    /// <summary>Glyphs are counted as squares of this size when text is wrapped.</summary>
    const int FontSize = 16;
    [SerializeField] string mText = "";
    [SerializeField] UIFont mFont;

    public string text { get { return mText; } set { mText = value ?? ""; } }
    public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }

    /// <summary>Keeps what fits in the label's width and the given height; false when the text had to be cut.</summary>
    public bool Wrap(string text, out string final, int height)
    {
        int perLine = System.Math.Max(1, mWidth / FontSize), lines = System.Math.Max(1, height / FontSize);
        int max = perLine * lines;
        text = text ?? "";
        final = text.Length <= max ? text : text.Substring(0, max);
        return text.Length <= max;
    }
}

public class UISprite : UIWidget
{
    [SerializeField] string mSpriteName = "";
    [SerializeField] float mFillAmount = 1f;
    [SerializeField] bool mGray;

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

    /// <summary>The project's patch: draws the sprite in grey (a disabled look) or in its colours.</summary>
    public void SetTextureGray(bool gray) { mGray = gray; }
}

public class UITexture : UIWidget
{
    [SerializeField] Texture mTexture;
    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UIPanel : MonoBehaviour { }

public class UIFont : MonoBehaviour { }

public class UIAtlas : MonoBehaviour { }
