/*
 * Sets the bubble text and makes the bubble active in a single call.
 */
using UnityEngine;

/// <summary>
/// 座位上的聊天气泡；隐藏由 RoleInfo 按频道时间做
/// </summary>
public class ChatTextBorder : MonoBehaviour
{
    public UILabel mLabelText;

    public void ShowChannelTextInfo(string text)
    {
        mLabelText.text = text;
        gameObject.SetActive(true);
    }
}
