/*
 * Relays seat chat through the server and turns incoming messages into notifications. Outgoing
 * faces and quick phrases go out as MsgChat on one of two channels, picked by type. Voice is sent
 * only as a duration, measured between the begin and end record notifications. Incoming voice uses
 * a single playback slot: any current playback is ended first, then a timer for the new duration
 * ends it and raises the end notification. mPlayingVoice and mPlayTimerID are shared by the
 * receive path, the timer callback and SendStopPlayRequest.
 */
using System.IO;
using Net;
using SolnoVia;
using UnityEngine;

/// <summary>
/// 牌桌聊天：表情（FACE_CHANNEL）、快捷语（TEXT_CHANNEL）和语音（CHAT_IM），经服务器转给同桌。
/// 收到的消息以同名通知发给牌桌界面（MsgChat，pid 为说话的人）；语音播放发
/// CHAT_PLAY_CHANNEL_IM / CHAT_END_CHANNEL_IM。这里没有麦克风：语音只有时长。
/// </summary>
public class ChatModule : BaseObject
{
    private float mRecordStartTime;
    /// <summary>
    /// Non-null only between the play and end notifications; SendStopPlayRequest uses it to tell
    /// whether a timer is pending.
    /// </summary>
    private MsgChat mPlayingVoice;
    private int mPlayTimerID;

    public ChatModule()
    {
        AutoRegisterToModuleManager = true;
    }

    protected override void OnLoad()
    {
        NetManager.GetInstance().AddCallback("TEXT_CHANNEL", RevcChatText);
        NetManager.GetInstance().AddCallback("FACE_CHANNEL", RevcChatFace);
        NetManager.GetInstance().AddCallback("CHAT_IM", RevcChatVoice);
        MessageController.Instance.AddNotification("BEGIN_IM", NotifyBeginRecord);
        MessageController.Instance.AddNotification("END_CHANNEL", NotifyEndRecord);
        base.OnLoad();
    }

    protected override void OnRelease()
    {
        MessageController.Instance.RemoveNotification("BEGIN_IM", NotifyBeginRecord);
        MessageController.Instance.RemoveNotification("END_CHANNEL", NotifyEndRecord);
        base.OnRelease();
    }

    /// <summary>
    /// type 0：text 是表情编号；1：text 是快捷语编号
    /// </summary>
    public void SendChatText(string text, int type)
    {
        MsgChat msg = new MsgChat();
        msg.text = text;
        NetManager.GetInstance().SendMsgToServer(type == 0 ? "FACE_CHANNEL" : "TEXT_CHANNEL", msg);
    }

    /// <summary>
    /// 停止正在播放的语音
    /// </summary>
    public void SendStopPlayRequest()
    {
        if (mPlayingVoice == null)
        {
            return;
        }
        GAMETimer.GlobalTimerTrigger.RemoveTimerEvent(mPlayTimerID);
        EndPlayVoice();
    }

    //TEXT_CHANNEL：快捷语编号换成文字
    void RevcChatText(Message msg)
    {
        MsgChat data = ReadChat(msg);
        // When the phrase id has no configured words, the raw text is passed on unchanged.
        string words = ChatConfig.Instance.GetChatWordsString(data.text);
        if (words != null)
        {
            data.text = words;
        }
        Notification notify = new Notification("TEXT_CHANNEL", this, data);
        notify.Send();
    }

    //FACE_CHANNEL
    void RevcChatFace(Message msg)
    {
        Notification notify = new Notification("FACE_CHANNEL", this, ReadChat(msg));
        notify.Send();
    }

    //CHAT_IM：text 是语音秒数；播放中再来的语音接着放
    void RevcChatVoice(Message msg)
    {
        MsgChat data = ReadChat(msg);
        // Ends the current voice first, so listeners get its end notification before the new play
        // notification.
        SendStopPlayRequest();
        mPlayingVoice = data;
        int seconds;
        int.TryParse(data.text, out seconds);
        // Text that fails to parse, or zero, gives 0 seconds, which is raised to 1; every voice
        // therefore lasts at least one timer unit.
        mPlayTimerID = GAMETimer.GlobalTimerTrigger.AddTimerEvent(EndPlayVoice, System.Math.Max(seconds, 1));
        Notification notify = new Notification("CHAT_PLAY_CHANNEL_IM", this, data);
        notify.Send();
    }

    private void EndPlayVoice()
    {
        Notification notify = new Notification("CHAT_END_CHANNEL_IM", this, mPlayingVoice);
        // Cleared before sending, so handlers see nothing playing, while the notification still
        // carries the finished message.
        mPlayingVoice = null;
        notify.Send();
    }

    //按下说话
    private void NotifyBeginRecord(Notification notify)
    {
        mRecordStartTime = Time.time;
    }

    //松开：把这段语音（时长）发给同桌
    private void NotifyEndRecord(Notification notify)
    {
        MsgChat msg = new MsgChat();
        // Rounded up, so a press of 2.3 seconds sends 3.
        msg.text = Mathf.CeilToInt(Time.time - mRecordStartTime).ToString();
        NetManager.GetInstance().SendMsgToServer("CHAT_IM", msg);
    }

    private MsgChat ReadChat(Message msg)
    {
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        return Game.Serial.Deserialize(stream, null, typeof(MsgChat)) as MsgChat;
    }
}
