/*
 * Shows one mail entry in the mail list: title, body, and a receive button whose state depends on
 * the mail's type and reward status. ShowMailInfo fills the row and binds the button to
 * RewardMail, which asks MailModule to claim the attachment. The list calls HideRewardButton when
 * a claim for this mail ID is reported.
 */
using UnityEngine;

public class MailCellGUI : MonoBehaviour
{
    private PlayerData mPlayerData;
    public UILabel mLabelDescrption;
    public UILabel mLabelKind;
    public UISprite mButtonReceive;
    private MailModule mMailModule;
    public ulong mMailID;
    public RecvMailData mRecvMailData;

    private void Awake()
    {
        this.mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        this.mMailModule = ModuleManager.Instance.GetModule<MailModule>();
    }

    public void ShowMailInfo(RecvMailData data)
    {
        this.mMailID = data.MailID;
        mRecvMailData = data;
        this.mLabelKind.text = data.Title;
        mLabelDescrption.text = data.Rontent;
        // Notice mails only make the button invisible and register no click handler.
        if(data.IsNoticeType())
        {
            this.mButtonReceive.alpha = 0.0f;
        }else
        {
            // Mails without a reward, or already received, have the button deactivated, yet the
            // click handler below is still registered for them.
            if (!data.IsReward() || data.IsRevcState())
            {
                this.mButtonReceive.gameObject.SetActive(false);
            }else
            {
                // For this one item ID, the item count is appended to the body in NGUI color
                // markup.
                if (data.ItemID == 5009001u)
                {
                    this.mLabelDescrption.text = data.Rontent + " [953333FF]房卡X" + data.ItemNum + "[-]";
                }
                this.mButtonReceive.alpha = 1.0f;
                this.mButtonReceive.gameObject.SetActive(true);
            }
            UIManager.SetButtonEventHandler(this.mButtonReceive.gameObject, EnumButtonEvent.OnClick, RewardMail, 0, 0);
        }
    }

    public void RewardMail(ButtonScript obj, object args, int param1, int param2)
    {
        if(null == mRecvMailData)
        {
            return;
        }
        // Private mails are claimed through SendCommonReward and system mails through
        // SendSystemReward. The coin effect plays right away when Money is positive, without
        // waiting for a reply.
        if(mRecvMailData.IsPrivateMail)
        {
            this.mMailModule.SendCommonReward(this.mMailID);
        }
        else
        {
            this.mMailModule.SendSystemReward(this.mMailID);
        }
        if(mRecvMailData.Money > 0)
        {
            Utilities.PlayFallCoinEffect();
        }
    }

    public void HideRewardButton()
    {
        GameDebug.Log("领取成功");
        // Only alpha is cleared, so the button object stays active.
        this.mButtonReceive.alpha = 0.0f;
    }

    public void DetailsMail(ButtonScript obj, object args, int param1, int param2)
    {
        GameMessage.ShowMessage(MessageConfig.Instance.GetString(2));
    }
}
