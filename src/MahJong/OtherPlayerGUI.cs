/*
 * Shows another player's profile card on the table. OnLoad hides the card, subscribes to ROPI and
 * fills the view at once if OtherPlayerModule already has data for the viewed role; otherwise the
 * card stays hidden until a ROPI notification carrying player info arrives. Each refresh takes
 * name and head from the scene's player and ID and IP from the stored info, then reveals the card.
 * OnRelease removes the ROPI handler.
 */
using System;
using System.Text;
using UnityEngine;

namespace MahJong
{
    /// <summary>
    /// 牌桌上点别人的头像：名字、头像、ID、IP，下面是送礼（InteractionComponent）
    /// </summary>
    public class OtherPlayerGUI : BaseUI
    {
        public UISprite mSpriteBackGround;
        public GameObject mObjSelf;
        public UITexture mTextureHead;
        public UILabel mLabelName;
        public UILabel mLabelID;
        public UILabel mLabelIP;
        public InteractionComponent mInteraction;

        /// <summary>
        /// Holds the latest info, from the module cache or from ROPI; OnRefreshGUI reads it without
        /// a null check, so it must be set first.
        /// </summary>
        private PlayerData mPlayerData;
        private HeadPoolModule mHeadPoolModule;
        private SolnoVia.MsgPlayerInfo mOtherPlayerData;

        public override EnumUIType GetUIType()
        {
            return EnumUIType.OtherPlayerGUI_3;
        }

        /// <summary>
        /// 没有缓存的玩家数据时等 ROPI 通知再显示
        /// </summary>
        protected override void OnLoad()
        {
            mObjSelf.SetActive(false);
            Notification controllerNotify = new Notification("ZHUAN_JU_HUA", this, 5);
            controllerNotify.Send();
            mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
            mHeadPoolModule = ModuleManager.Instance.GetModule<HeadPoolModule>();
            UIManager.SetButtonEventHandler(mSpriteBackGround.gameObject, EnumButtonEvent.OnClick, CloseUI, 0, 0);
            MessageController.Instance.AddNotification("ROPI", NotificationRefreshGUI);
            // LOOKROLEID picks which role is viewed; a null result leaves the card hidden until
            // ROPI delivers data.
            mOtherPlayerData = ModuleManager.Instance.GetModule<OtherPlayerModule>().GetOtherPlayerData(mPlayerData.LOOKROLEID);
            if (null != mOtherPlayerData)
            {
                OnRefreshGUI();
            }
            base.OnLoad();
        }

        protected override void OnRelease()
        {
            MessageController.Instance.RemoveNotification("ROPI", NotificationRefreshGUI);
            base.OnRelease();
        }

        private void OnRefreshGUI()
        {
            MahJongGameScenes scenes = Game.Instance.CurScene as MahJongGameScenes;
            // If the current scene is not a mahjong scene or the role is missing, it returns early
            // and the card stays hidden.
            MahJongPlayer player = null == scenes ? null : scenes.GetRolePlayer(mPlayerData.LOOKROLEID);
            if (null == player)
            {
                return;
            }
            WeChatData weChatData = mHeadPoolModule.GetWeChatBaseData(player.PlayerInfo.username, player.PlayerInfo.pid);
            // Falls back to the game name when no WeChat data is cached; without a texture the
            // previous head image remains.
            mLabelName.text = null == weChatData ? player.PlayerInfo.name : weChatData.Name;
            Texture2D texture = mHeadPoolModule.GetWeChatTextData(player.PlayerInfo.username, player.PlayerInfo.pid);
            if (null != texture)
            {
                mTextureHead.mainTexture = texture;
            }
            mLabelID.text = mOtherPlayerData.pid.ToString();
            mLabelIP.text = IntToIp(mOtherPlayerData.last_ip);
            mObjSelf.SetActive(true);
            UIManager.GetInstance().CloseUI(EnumUIType.ChrysanthemumGUI);
        }

        // 只显示前三段，例如 192.168.1.**
        private string IntToIp(UInt32 ipInt)
        {
            // Takes the most significant byte first: 0x0A000203 gives 10, 0, 2 and drops the low
            // byte 3, producing 10.0.2.**.
            StringBuilder sb = new StringBuilder();
            sb.Append((ipInt >> 24) & 0xFF).Append(".");
            sb.Append((ipInt >> 16) & 0xFF).Append(".");
            sb.Append((ipInt >> 8) & 0xFF).Append(".");
            sb.Append("**");
            return sb.ToString();
        }

        // 四个位置的查看界面用同一个预设，关哪个都行
        private void CloseUI(ButtonScript obj, object args, int param1, int param2)
        {
            // The button arguments are unused; every click closes all four view types.
            UIManager.GetInstance().CloseUI(EnumUIType.OtherPlayerGUI_1);
            UIManager.GetInstance().CloseUI(EnumUIType.OtherPlayerGUI_2);
            UIManager.GetInstance().CloseUI(EnumUIType.OtherPlayerGUI_3);
            UIManager.GetInstance().CloseUI(EnumUIType.OtherPlayerGUI_4);
        }

        private void NotificationRefreshGUI(Notification notify)
        {
            // Content that is not MsgPlayerInfo is ignored; otherwise it replaces the stored info
            // and the view is redrawn.
            SolnoVia.MsgPlayerInfo msgOtherPlayer = notify.Content as SolnoVia.MsgPlayerInfo;
            if (null == msgOtherPlayer)
            {
                return;
            }
            mOtherPlayerData = msgOtherPlayer;
            OnRefreshGUI();
        }
    }
}
