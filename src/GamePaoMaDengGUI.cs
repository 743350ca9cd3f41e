/*
 * Shows a scrolling banner for messages received through MessageController. "PMDPLAY"
 * announcements are split into a coloured name and the rest of the text, and "HLPLAY" lamp
 * messages are shown as given. Both paths set the label text, aim the label's TweenPosition so the
 * text slides fully off the left, play the tween and hide the banner when it finishes.
 * Announcements then send "PMDOVER" at once, while lamp messages wait the current data's WaitTime
 * before sending "HLOVER". "HLFINISH" hides the banner directly.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SolnoVia;

public class GamePaoMaDengGUI : MonoBehaviour {

    public UILabel mLabelPaoMaDeng;
	private TweenPosition mTweenPaoMaDeng = null;
	public GameObject mPaoMaDengObj;
    private UISprite mPaoMaDengBackGround;

	PaoMaDengModule mPaoMaDengModule = null;
	
	void Awake () 
    {
		Transform tf = mPaoMaDengObj.transform.FindChild("Scroll View/Label");
		if( null != tf )	mTweenPaoMaDeng = tf.GetComponent<TweenPosition>();

        Transform bg = mPaoMaDengObj.transform.FindChild("BG");
        if (null != bg) mPaoMaDengBackGround = bg.GetComponent<UISprite>();

		// Handlers are added before the module lookup, so they stay registered even when the
		// module is missing and Awake returns early; OnDestroy removes the same three pairs.
		MessageController.Instance.AddNotification("PMDPLAY", NotifyPlayPaoMaDeng);
        MessageController.Instance.AddNotification("HLPLAY", NotificationPlayHorceLamp);
		MessageController.Instance.AddNotification("HLFINISH", NotificationFinishHorceLamp);

		mPaoMaDengModule = ModuleManager.Instance.GetModule<PaoMaDengModule>();
        if (null == mPaoMaDengModule)
        {
            return;
        }
		// The play flag is cleared before RestartHorceLamp, so the restart sees a not-playing
		// state.
		mPaoMaDengModule.SetIsPlay(false);
        mPaoMaDengModule.RestartHorceLamp();
	}
    void OnDestroy()
    {
		MessageController.Instance.RemoveNotification("PMDPLAY", NotifyPlayPaoMaDeng);
        MessageController.Instance.RemoveNotification("HLPLAY", NotificationPlayHorceLamp);
		MessageController.Instance.RemoveNotification("HLFINISH", NotificationFinishHorceLamp);
    }
	
	void NotifyPlayPaoMaDeng( Notification notify )
	{
		if(null == notify)
		{
			return;
		}
		
		if(null == notify.Content)
		{
			return;
		}
		
		// While the tween component is active and enabled, a banner is still running; the new
		// announcement is not displayed, and only the module's play flag is set to true.
		if( mTweenPaoMaDeng.isActiveAndEnabled )
		{
			mPaoMaDengModule.SetIsPlay(true);
			return;
		}
		
		mPaoMaDengObj.gameObject.SetActive(true);
        mPaoMaDengBackGround.alpha = 0.3f;
		PaoMaDengDate data = (PaoMaDengDate)notify.Content;
		if(null == data)
		{
			return;
		}
		
        // Example: "Lee:+30" splits so that names[0] is "Lee". Replace then removes every "Lee"
        // from the whole text, giving ":+30", so the colon stays with the second part.
        string[] names = data.content.Split(':');
        string numbers = data.content.Replace(names[0],string.Empty);

        StringBuilder sb = new StringBuilder();

        // The name is wrapped in an NGUI colour tag and closed by [-], so only the name is
        // coloured.
        sb.Append("[FFFB6E]");
        sb.Append(names[0]);
        sb.Append("[-]");
        sb.Append(numbers);
        mLabelPaoMaDeng.text = sb.ToString();
		// The end x is minus (start x plus label width), so the tail of the text clears the left
		// side; y is fixed at 83.
		mTweenPaoMaDeng.to = new Vector3(- ( mTweenPaoMaDeng.from.x + mLabelPaoMaDeng.width),83,0);
		mTweenPaoMaDeng.ResetToBeginning();

		// Duration is |to.x| / 100 with a floor of 6 seconds. With from.x 400 and width 500, to.x
		// is -900 and the duration is 9 s; with width 100, to.x is -500, giving 5, which is raised
		// to 6.
		mTweenPaoMaDeng.duration = (Mathf.Abs(mTweenPaoMaDeng.to.x/100) < 6) ? 6 : Mathf.Abs(mTweenPaoMaDeng.to.x/100);
		mTweenPaoMaDeng.PlayForward();
		// SetOnFinished replaces earlier callbacks, so only this banner's finish callback remains on the tween.
		mTweenPaoMaDeng.SetOnFinished(()=>{
			mPaoMaDengObj.gameObject.SetActive(false);
            mPaoMaDengBackGround.alpha = MahJongGlobal.MinAlpha;
			mPaoMaDengModule.SetIsPlay(false); 	
			Notification callback = new Notification("PMDOVER", this, null);
			callback.Send();
		});
	}

    void NotificationPlayHorceLamp(Notification notify)
    {
        if (null == notify)
        {
            return;
        }

        if (null == notify.Content)
        {
            return;
        }

        HorceLampData data  = (HorceLampData)notify.Content;
		if(null == data)
		{
			return;
		}

        if (null == mTweenPaoMaDeng)
        {
            return;
        }

        mPaoMaDengObj.gameObject.SetActive(true);
        if (mPaoMaDengBackGround != null)
        {
            mPaoMaDengBackGround.alpha = 0.3F;
        }
        
        StringBuilder sb = new StringBuilder();
        sb.Append(data.Content);

        mLabelPaoMaDeng.text = sb.ToString();
        // Uses the same geometry and 6-second minimum as the announcement path, but the text gets
        // no name colouring.
        mTweenPaoMaDeng.to = new Vector3(-(mTweenPaoMaDeng.from.x + mLabelPaoMaDeng.width), 83, 0);
        mTweenPaoMaDeng.ResetToBeginning();

        mTweenPaoMaDeng.duration = (Mathf.Abs(mTweenPaoMaDeng.to.x / 100) < 6) ? 6 : Mathf.Abs(mTweenPaoMaDeng.to.x / 100);
        mTweenPaoMaDeng.PlayForward();
        // SetOnFinished replaces earlier callbacks, as in the announcement path above.
        mTweenPaoMaDeng.SetOnFinished(new EventDelegate(this, "HorceLampCallBack"));
    }
    /// <summary>
    /// Found by name through the EventDelegate, so it must stay public and keep this name. Nothing
    /// is sent when the module has no current lamp data.
    /// </summary>
    public void HorceLampCallBack()
    {
       HorceLampData data = mPaoMaDengModule.GetCurrentHorceLampData();
       if (null != data)
       {
            // The wait runs on Game.Instance, so it is not tied to this component being active.
            Game.Instance.StartCoroutine(HorceLampWaitCallBack(data.WaitTime));
       } 
    }
    //两次跑马灯间的间隔时间
    IEnumerator HorceLampWaitCallBack(float nTime)
    {
        // "HLOVER" is sent only after the full WaitTime has passed.
        yield return new WaitForSeconds(nTime);
        Notification notify = new Notification("HLOVER", this, null);
        notify.Send();
    }
    void NotificationFinishHorceLamp(Notification notify)
    {
		// Unlike the tween callbacks, this clears no play flag and sends no message.
		mPaoMaDengObj.gameObject.SetActive(false);
        if (mPaoMaDengBackGround != null)
        {
            mPaoMaDengBackGround.alpha = MahJongGlobal.MinAlpha;
        } 
    }
}
