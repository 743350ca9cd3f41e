/*
 * Shows one icon on a seat. Show stops any running coroutine before swapping the sprite and
 * activating the object, so a new face or voice icon cancels an earlier face's hide timer. Only
 * faces start HideLater, which calls HideFaceAnimation after the configured number of seconds.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 座位上的表情（或说话中）图标：表情显示 ChatConfig 里的秒数后自己隐藏，说话图标到 HideFaceAnimation 才隐藏
/// </summary>
public class ChatFaceAnimation : MonoBehaviour
{
    public UISprite mSpriteFace;

    /// <summary>
    /// id 是 ChatConfig 的表情编号
    /// </summary>
    public void ShowFaceAnimation(int id)
    {
        ChatFace face = ChatConfig.Instance.GetFaceString(id);
        if (face == null)
        {
            return;
        }
        Show(face.face_name);
        StartCoroutine(HideLater(face.face_time));
    }

    /// <summary>
    /// 说话中的图标；id 是 ChatConfig 的语音编号，没有配置时用预制体上的图
    /// </summary>
    public void ShowVoiceAnimation(int id)
    {
        ChatFace voice = ChatConfig.Instance.GetVoiceString(id);
        // Keeps the current sprite name when there is no voice entry for this id.
        Show(voice == null ? mSpriteFace.spriteName : voice.face_name);
    }

    public void HideFaceAnimation()
    {
        StopAllCoroutines();
        gameObject.SetActive(false);
    }

    private void Show(string spriteName)
    {
        StopAllCoroutines();
        mSpriteFace.spriteName = spriteName;
        gameObject.SetActive(true);
    }

    IEnumerator HideLater(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        HideFaceAnimation();
    }
}
