/*
 * Collects an optional email and a required message, posts them with the player's identity to the
 * configured feedback URL, and reports the server's answer. OnLoad wires the OK, return and
 * backdrop handlers and fills the instruction label. EventButtonOK builds a signed WWWForm and
 * hands the request to a coroutine run on the Game instance, which waits for the reply, shows a
 * message and closes the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Random = UnityEngine.Random;

public class CallQQGUI : BaseUI {

    #region variable
    public UIButton mButtonOK;
    public UIButton mButtonReturn;
    public UISprite mSpriteBackGround;
    public UIInput mInputEmail;
    public UIInput mInputContent;
    public UILabel mLabelContent;
    #endregion

    public override EnumUIType GetUIType()
    {
        return EnumUIType.CallQQGUI;
    }


    protected override void OnLoad()
    {
        UIManager.SetButtonEventHandler(mSpriteBackGround.gameObject, EnumButtonEvent.OnClick, CloseUI);
        UIManager.SetButtonEventHandler(mButtonReturn.gameObject, EnumButtonEvent.OnClick, CloseUI);
        UIManager.SetButtonEventHandler(mButtonOK.gameObject, EnumButtonEvent.OnClick, EventButtonOK);
        InitLabel();
        base.OnLoad();
    }


    protected override void OnRelease()
    {

        base.OnRelease();
    }

    private void InitLabel()
    {
        mLabelContent.text = ClientConfig.Instance.GetDocString(6).Replace(@"\n", "\n");
    }

    private void CloseUI(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().CloseUI(EnumUIType.CallQQGUI);
    }
    private void EventButtonOK(ButtonScript obj, object args, int param1, int param2)
    {
        // An empty message stops here with a prompt and nothing is sent; an empty email is allowed
        // through.
        if (string.IsNullOrEmpty(mInputContent.value))
        {
            GameMessage.ShowMessage(MessageConfig.Instance.GetString(47));
            return;
        }

        PlayerData mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();

        if (mPlayerData == null) return;
        UInt64 mUlPid = mPlayerData.PID;
        UInt32 mUid = mPlayerData.UID;
        string mUserName = mPlayerData.USERNAME;
        long mTime = Game.Instance.GetServerTime();

        string app_name = string.Empty;
        string sig = string.Empty;



        // Email and message are posted as Base64 of their bytes in the platform's default
        // encoding.
        string Email = Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(mInputEmail.value));
        string message = Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(mInputContent.value));

        // Seconds since the parsed epoch, measured against local DateTime.Now and truncated to
        // int.
        DateTime startTime = System.DateTime.Parse("01/01/1970 ");
        TimeSpan ts = DateTime.Now - startTime;
        int timestamp = (int)ts.TotalSeconds;


        // app_name
        app_name = Game.Instance.GetAPPName();

        // sig
        sig = Game.Instance.NanJingSIG(mUid + mUlPid.ToString() + Email + timestamp);
        // The signature input is uid, pid, the Base64 email and the timestamp concatenated with no
        // separator; name and message are not part of it.
        WWWForm form = new WWWForm();
        form.AddField("uid", mUid.ToString());
        form.AddField("pid", mUlPid.ToString());
        form.AddField("name", mUserName);
        form.AddField("email", Email);
        form.AddField("msg", message);
        form.AddField("timestamp", timestamp);
        form.AddField("sig", sig);
        form.AddField("app_name", app_name);
        string url = GameConfig.Instance.GetGameUrl().retmsg_url;
        var www = new WWW(url, form);
        // The coroutine runs on Game.Instance rather than on this panel, so its lifetime follows
        // that object, not this UI.
        Game.Instance.StartCoroutine(CallPostMail(www));
    }

    IEnumerator CallPostMail(WWW www)
    {
        yield return www;
        // A transport error only logs and closes the popup, with no message to the user.
        if (www.error != null)
        {
            UIManager.GetInstance().CloseUI(EnumUIType.CallQQGUI);
            GameDebug.Log(" post mail ... " + www.error);
        }
        else
        {
            try
            {
                string callback_content = www.text;
                // Only the exact replies "sucess" and "fail" show a message; any other text closes
                // the popup silently.
                if (callback_content == "sucess")
                {
                    GameMessage.ShowMessage(MessageConfig.Instance.GetString(98));
                }
                else if (callback_content == "fail")
                {
                    GameMessage.ShowMessage(MessageConfig.Instance.GetString(99));
                }
            }
            catch (Exception e)
            {
                GameDebug.LogR(" post mail ... " + e.ToString());
            }
            UIManager.GetInstance().CloseUI(EnumUIType.CallQQGUI);
        }
    }
}
