public class AtlasManager : UnityEngine.MonoBehaviour
{

    // Provide this array from the inspector with all the atlases you want to manage
    public UIAtlas[] atlasList;

    // Internal dictionary, accessed by the static method 
    private static System.Collections.Generic.Dictionary<string, UIAtlas> atlasDic = null;

    /// <summary>
    /// atlasDic is static and null until some instance has run Awake; GetAtlas called earlier
    /// throws.
    /// </summary>
    void Awake()
    {
        init();
    }

    void init()
    {
        atlasDic = new System.Collections.Generic.Dictionary<string, UIAtlas>();
        if (atlasList != null)
        {
            foreach (UIAtlas atlas in atlasList)
            {
                // Atlas names must be unique, and a null entry in the array throws.
                atlasDic.Add(atlas.name, atlas);
            }
        }
    }

    // This static method provides the mechanism to call the correct atlas using a string.
    public static UIAtlas GetAtlas(string name)
    {
        if ((name != null) && atlasDic.ContainsKey(name))
        {
            return atlasDic[name];
        }
        else { return null; }
    }

}
