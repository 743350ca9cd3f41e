/*
 * Shows short broadcast messages on one label that slides down into view, holds, and slides back.
 * Two notifications feed it: "board_message" shows the text at once, and "board_message_dealy"
 * carries a string and a float and shows the text after that many seconds through a coroutine.
 * Both handlers push onto a stack, so the newest pending message is the next one shown. Start must
 * run before any notification arrives, because it creates the stack and subscribes the handlers;
 * OnDestroy unsubscribes them.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
public class BoradMessageUI : MonoBehaviour
{
    private float mCurrentTime = 0.0f;
    private bool mRuning = false;

    private bool isShow = false;
    /// <summary>
    /// From is where the label returns to and To is where it slides down to; the move is 64 units
    /// on y.
    /// </summary>
    Vector3 From = new Vector3(0, 259, -200);
    Vector3 To = new Vector3(0, 195, -200);
    public UILabel mLabelShowText;
    private Stack<string> mMessageList;
    private Tweener mDownTweener, mUpTweener;

    private bool mFirstPlay;

    void Start()
    {
        mMessageList = new Stack<string>();
        MessageController.Instance.AddNotification("board_message", BoardMessageHandler);
        MessageController.Instance.AddNotification("board_message_dealy", DelayBoardMessageHandler);
        mLabelShowText.text = string.Empty;
    }

    void OnDestroy()
    {
        MessageController.Instance.RemoveNotification("board_message", BoardMessageHandler);
        MessageController.Instance.RemoveNotification("board_message_dealy", DelayBoardMessageHandler);
    }

    private void BoardMessageHandler(Notification notify)
    {
        if (null == notify)
        {
            return;

        }
        if (null == notify.Content)
        {
            return;
        }
        AddMessage(notify.Content.ToString());

        ShowText();
    }

    public void DelayBoardMessageHandler(Notification notify)
    {
        if (null == notify)
        {
            return;

        }
        if (null == notify.Content)
        {
            return;
        }
        // The payload must be an object[] with a string at index 0 and a boxed float at index 1;
        // any other shape throws at these casts.
        object[] array = (object[])notify.Content;
        string text = (string)array[0];
        float DealyTime = (float)array[1];
        AddMessage(text);

        StartCoroutine(ShowTextList(DealyTime));
    }

    private void AddMessage(string message)
    {
        mMessageList.Push(message);
    }

    private void ShowText()
    {
        string text = string.Empty;
        if (mMessageList.Count > 0)
        {
            text = mMessageList.Pop();
        }
        else
        {
            return;
        }
        mLabelShowText.text = text;

        PlayTween();
    }

    IEnumerator ShowTextList(float dealyTime)
    {
        yield return new WaitForSeconds(dealyTime);
        string text = string.Empty;
        if (mMessageList.Count > 0)
        {
            text = mMessageList.Pop();
            if (mRuning)
                mCurrentTime = 0.0f;
        }
        else
        {
            yield return null;
        }
        mLabelShowText.text = text;

        PlayTween();
    }

    /// <summary>
    /// The first call only creates the down tween, since mUpTweener does not exist yet. Later calls
    /// snap any unfinished tween to its end with Kill(true) and then start a fresh 0.3 s slide
    /// down, so a new message restarts the motion instead of stacking tweens.
    /// </summary>
    private void PlayTween()
    {
        if (!mFirstPlay)
        {
            mFirstPlay = true;
            mDownTweener = mLabelShowText.transform.DOLocalMove(To, 0.3f);
            mDownTweener.OnComplete(EndTweenCallBack);
        }
        else
        {
            if (!mDownTweener.IsComplete()) mDownTweener.Kill(true);
            if (!mUpTweener.IsComplete()) mUpTweener.Kill(true);
            if (!mDownTweener.IsPlaying())
            {
                mDownTweener = mLabelShowText.transform.DOLocalMove(To, 0.3f);
                mDownTweener.OnComplete(EndTweenCallBack);
            }
        }
    }

    private void EndTweenCallBack()
    {
        // After the label has sat at To for 2 s, it slides back to From in 0.3 s; every completed
        // down tween schedules this.
        mUpTweener = mLabelShowText.transform.DOLocalMove(From, 0.3f).SetDelay(2);
    }
}
