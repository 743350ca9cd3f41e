/*
 * Fills one player's row in the show-down result. RefreshPlayerInfo stores the player and the
 * show-down message, then draws the head, name, id, winner mark, score labels, banker mark and
 * cards. Awake subscribes to the REF_HEAD and REF_NICKNAME notifications and OnDestroy
 * unsubscribes them, so the head texture and name can update when network data arrives after the
 * row was drawn. Happy-card types arrive as a bit mask that is turned into one line of config
 * names per set bit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SolnoVia;

namespace BiJi
{
    public class BiJiShowDownRoleCellGUI : MonoBehaviour
    {
        public UILabel mLabelName;

        public UILabel mLabelID;

        public UITexture mTextureHead;

        public UIGrid mGrid;

        public UIFont mWinAtlas;

        public UIFont mLoseAtlas;

        public UILabel mLabelMoney;

        public UISprite mWinner;

        public UISprite mSpriteBanker;

        public UILabel mLableBeishu;

        public UILabel mLableXifen;

        public UILabel mLableJuFen;

        /// <summary>
        /// Card slots matched by index to player.Card_data, so there must be at least as many slots
        /// as cards.
        /// </summary>
        public List<BiJiShowDownHandCard> mList_ShowCard;

        /// <summary>
        /// Receives one line per happy-card type; text is appended, not replaced.
        /// </summary>
        public UILabel mHappyCard;

        /// <summary>
        /// Activated for a player who gave up cards, in place of the happy-type lines.
        /// </summary>
        public GameObject mQiPaiObj;

        private bool zhanDanScore;

        private int zhadanCount;

        private PlayerData mPlayerModule;

        /// <summary>
        /// Set by RefreshPlayerInfo; the refresh helpers and notification handlers read this field
        /// rather than a parameter.
        /// </summary>
        private BiJiPlayer mPlayerData;

        private MsgCCRoomShowDown mShowDownData;

        private HeadPoolModule mHeadPoolModule;

        private BiJiGameScene mGameScene;

        /// <summary>
        /// Caches the head pool used by the head notification handler and subscribes both handlers
        /// for the row's lifetime.
        /// </summary>
        private void Awake()
        {
            mHeadPoolModule = ModuleManager.Instance.GetModule<HeadPoolModule>();
            MessageController.Instance.AddNotification("REF_HEAD", NotificationRefreshNetWorkHead);
            MessageController.Instance.AddNotification("REF_NICKNAME", NotificationRefreshNetWorkName);
        }

        /// <summary>
        /// Removes the same handlers added in Awake so a destroyed row is no longer notified.
        /// </summary>
        private void OnDestroy()
        {
            MessageController.Instance.RemoveNotification("REF_HEAD", NotificationRefreshNetWorkHead);
            MessageController.Instance.RemoveNotification("REF_NICKNAME", NotificationRefreshNetWorkName);
        }

        public void RefreshPlayerInfo(BiJiPlayer PlayerData, MsgCCRoomShowDown ShowDownData, int multiple)
        {
            // Both arguments must be non-null; otherwise nothing is drawn and the stored player
            // stays unchanged.
            if (!(PlayerData == null) && ShowDownData != null)
            {
                // Stored before the helpers run, because RefreshHead, RefreshName and RefreshID
                // read mPlayerData.
                mPlayerData = PlayerData;
                mShowDownData = ShowDownData;
                RefreshHead();
                RefreshName();
                RefreshID();
                RefreshSelect(PlayerData);
                RefreshScoreGUI1(PlayerData, multiple);
                RefreshBanker(PlayerData);
                RefreshShowCard(PlayerData);
            }
        }

        private void RefreshHead()
        {
            HeadPoolModule module = ModuleManager.Instance.GetModule<HeadPoolModule>();
            // Looked up by username and pid; a null texture keeps the current one until a REF_HEAD
            // notification supplies it.
            Texture2D weChatTextData = module.GetWeChatTextData(mPlayerData.PlayerInfo.username, mPlayerData.PlayerInfo.pid);
            if (null != weChatTextData)
            {
                mTextureHead.mainTexture = weChatTextData;
            }
        }

        private void RefreshMoney(BiJiPlayer player)
        {
            // Only a positive score uses the win font; zero and negative scores use the lose font.
            if (player.CurrShowDownScore > 0)
            {
                mLabelMoney.bitmapFont = mWinAtlas;
            }
            else
            {
                mLabelMoney.bitmapFont = mLoseAtlas;
            }
            // Message 69 for negative, 506 for zero and 68 for positive, formatted with the
            // absolute value: -30 gives message 69 with 30.
            mLabelMoney.text = string.Format(MessageConfig.Instance.GetString((player.CurrShowDownScore >= 0) ? ((player.CurrShowDownScore != 0) ? 68 : 506) : 69), Math.Abs(player.CurrShowDownScore));
        }

        private void RefreshName()
        {
            BiJiGameScene biJiGameScene = Game.Instance.CurScene as BiJiGameScene;
            if (!(biJiGameScene == null))
            {
                // The local player's own row gets the self-name colour.
                if (mPlayerData.ID == biJiGameScene.CurrPlayerData.PID)
                {
                    mLabelName.color = MahJongGlobal.SelfNameColor;
                }
                HeadPoolModule module = ModuleManager.Instance.GetModule<HeadPoolModule>();
                WeChatData weChatBaseData = module.GetWeChatBaseData(mPlayerData.PlayerInfo.username, mPlayerData.PlayerInfo.pid);
                // The WeChat base-data name is preferred; the player's own name is the fallback
                // when none is cached.
                if (weChatBaseData == null)
                {
                    mLabelName.text = mPlayerData.PlayerInfo.name;
                }
                else
                {
                    mLabelName.text = weChatBaseData.Name;
                }
            }
        }

        private void RefreshID()
        {
            // The id label is optional on the prefab; without it the id is not shown.
            if (null == mLabelID)
            {
                return;
            }
            mLabelID.text = mPlayerData.PlayerInfo.pid.ToString();
        }

        private void RefreshSelectTexture(bool State)
        {
        }

        private void NotificationRefreshNetWorkHead(Notification notify)
        {
            if (notify != null)
            {
                if (notify.Content != null)
                {
                    // Content must be a boxed ulong for this unboxing cast; only a pid matching
                    // this row's player swaps the texture.
                    ulong pid = (ulong)notify.Content;
                    if (pid == mPlayerData.PlayerInfo.pid)
                    {
                        mTextureHead.mainTexture = mHeadPoolModule.GetTexureHead(pid);
                    }
                }
            }
        }

        private void NotificationRefreshNetWorkName(Notification notify)
        {
            // Name updates are ignored until RefreshPlayerInfo has stored a player.
            if (null == mPlayerData)
            {
                return;
            }
            RefreshName();
        }

        private void RefreshScoreGUI1(BiJiPlayer player, int multiple)
        {
            BiJiGameScene biJiGameScene = Game.Instance.CurScene as BiJiGameScene;
            if (!(biJiGameScene == null))
            {
                mLableBeishu.text = multiple.ToString();
                mLableXifen.text = player.HappyScore.ToString();
                // Round total is happy score plus show-down score, summed as long: 5 and -20 give
                // -15.
                long currShowDownScore = player.HappyScore + player.CurrShowDownScore;
                mLableJuFen.text = currShowDownScore.ToString();
            }
        }

        /// <summary>
        /// Writes the first four children of mGrid in fixed order: multiple, punish score, happy
        /// score, show-down score, each with its label from config. mGrid needs at least four
        /// children, and the first child lacking BiJiShowDownScore stops the fill.
        /// </summary>
        private void RefreshScoreGUI(BiJiPlayer player, int multiple)
        {
            BiJiGameScene biJiGameScene = Game.Instance.CurScene as BiJiGameScene;
            if (!(biJiGameScene == null))
            {
                int num = 0;
                BiJiShowDownScore component = mGrid.transform.GetChild(num).GetComponent<BiJiShowDownScore>();
                if (null == component)
                {
                    return;
                }
                component.mName.text = MessageConfig.Instance.GetString(705);
                component.mScore.text = multiple.ToString();
                num++;
                BiJiShowDownScore component2 = mGrid.transform.GetChild(num).GetComponent<BiJiShowDownScore>();
                if (null == component2)
                {
                    return;
                }
                component2.mName.text = MessageConfig.Instance.GetString(704);
                component2.mScore.text = player.PunishScore.ToString();
                num++;
                BiJiShowDownScore component3 = mGrid.transform.GetChild(num).GetComponent<BiJiShowDownScore>();
                if (null == component3)
                {
                    return;
                }
                component3.mName.text = MessageConfig.Instance.GetString(703);
                component3.mScore.text = player.HappyScore.ToString();
                num++;
                BiJiShowDownScore component4 = mGrid.transform.GetChild(num).GetComponent<BiJiShowDownScore>();
                if (null == component4)
                {
                    return;
                }
                component4.mName.text = MessageConfig.Instance.GetString(706);
                component4.mScore.text = player.CurrShowDownScore.ToString();
                num++;
            }
        }

        private void RefreshSelect(BiJiPlayer player)
        {
            BiJiGameScene biJiGameScene = Game.Instance.CurScene as BiJiGameScene;
            if (!(biJiGameScene == null))
            {
                if (player.Win)
                {
                    // Shown or hidden by alpha, so the sprite stays active either way.
                    mWinner.alpha = 1f;
                }
                else
                {
                    mWinner.alpha = 0f;
                }
            }
        }

        private void RefreshBanker(BiJiPlayer player)
        {
            BiJiGameScene biJiGameScene = Game.Instance.CurScene as BiJiGameScene;
            if (!(biJiGameScene == null))
            {
                if (player.Banker)
                {
                    // Same alpha toggle as the winner mark, driven by player.Banker.
                    mSpriteBanker.alpha = 1f;
                }
                else
                {
                    mSpriteBanker.alpha = 0f;
                }
            }
        }

        private void RefreshShowCard(BiJiPlayer player)
        {
            // With no cards nothing is drawn, including the give-up mark and the happy-type lines.
            if (player.Card_data.Count > 0)
            {
                for (int i = 0; i < player.Card_data.Count; i++)
                {
                    BiJiShowDownHandCard biJiShowDownHandCard = mList_ShowCard[i];
                    if (null == biJiShowDownHandCard)
                    {
                        // A null slot returns from the whole method, so the give-up or happy-type
                        // step after the loop is skipped too.
                        return;
                    }
                    biJiShowDownHandCard.ShowDownCardInfo(player.Card_data[i]);
                }
                if (player.GiveUpCard)
                {
                    mQiPaiObj.SetActive(true);
                }
                else
                {
                    SetHappyTypeInfo(player.HappyCardType);
                }
            }
        }

        /// <summary>
        /// Bit k of cardtype (k from 0 to 12) maps to config event k, and names are appended in bit
        /// order. For example, cardtype 5 sets bits 0 and 2, giving the names of events 0 and 2. An
        /// event missing from config adds nothing, and a second call duplicates lines already in
        /// the label.
        /// </summary>
        private void SetHappyTypeInfo(uint cardtype)
        {
            BiJiShowDownEvent biJiShowDownEvent = new BiJiShowDownEvent();
            if ((cardtype & 1u) > 0)
            {
                biJiShowDownEvent = BiJiConfig.Instance.GetBiJiShowDownEventData(0u);
                if (biJiShowDownEvent != null)
                {
                    mHappyCard.text = mHappyCard.text + biJiShowDownEvent.name + "\n";
                }
            }
            if ((cardtype & 2u) > 0)
            {
                biJiShowDownEvent = BiJiConfig.Instance.GetBiJiShowDownEventData(1u);
                if (biJiShowDownEvent != null)
                {
                    mHappyCard.text = mHappyCard.text + biJiShowDownEvent.name + "\n";
                }
            }
            if ((cardtype & 4u) > 0)
            {
                biJiShowDownEvent = BiJiConfig.Instance.GetBiJiShowDownEventData(2u);
                if (biJiShowDownEvent != null)
                {
                    mHappyCard.text = mHappyCard.text + biJiShowDownEvent.name + "\n";
                }
            }
            if ((cardtype & 8u) > 0)
            {
                biJiShowDownEvent = BiJiConfig.Instance.GetBiJiShowDownEventData(3u);
                if (biJiShowDownEvent != null)
                {
                    mHappyCard.text = mHappyCard.text + biJiShowDownEvent.name + "\n";
                }
            }
            if ((cardtype & 0x10u) > 0)
            {
                biJiShowDownEvent = BiJiConfig.Instance.GetBiJiShowDownEventData(4u);
                if (biJiShowDownEvent != null)
                {
                    mHappyCard.text = mHappyCard.text + biJiShowDownEvent.name + "\n";
                }
            }
            if ((cardtype & 0x20u) > 0)
            {
                biJiShowDownEvent = BiJiConfig.Instance.GetBiJiShowDownEventData(5u);
                if (biJiShowDownEvent != null)
                {
                    mHappyCard.text = mHappyCard.text + biJiShowDownEvent.name + "\n";
                }
            }
            if ((cardtype & 0x40u) > 0)
            {
                biJiShowDownEvent = BiJiConfig.Instance.GetBiJiShowDownEventData(6u);
                if (biJiShowDownEvent != null)
                {
                    mHappyCard.text = mHappyCard.text + biJiShowDownEvent.name + "\n";
                }
            }
            if ((cardtype & 0x80u) > 0)
            {
                biJiShowDownEvent = BiJiConfig.Instance.GetBiJiShowDownEventData(7u);
                if (biJiShowDownEvent != null)
                {
                    mHappyCard.text = mHappyCard.text + biJiShowDownEvent.name + "\n";
                }
            }
            if ((cardtype & 0x100u) > 0)
            {
                biJiShowDownEvent = BiJiConfig.Instance.GetBiJiShowDownEventData(8u);
                if (biJiShowDownEvent != null)
                {
                    mHappyCard.text = mHappyCard.text + biJiShowDownEvent.name + "\n";
                }
            }
            if ((cardtype & 0x200u) > 0)
            {
                biJiShowDownEvent = BiJiConfig.Instance.GetBiJiShowDownEventData(9u);
                if (biJiShowDownEvent != null)
                {
                    mHappyCard.text = mHappyCard.text + biJiShowDownEvent.name + "\n";
                }
            }
            if ((cardtype & 0x400u) > 0)
            {
                biJiShowDownEvent = BiJiConfig.Instance.GetBiJiShowDownEventData(10u);
                if (biJiShowDownEvent != null)
                {
                    mHappyCard.text = mHappyCard.text + biJiShowDownEvent.name + "\n";
                }
            }
            if ((cardtype & 0x800u) > 0)
            {
                biJiShowDownEvent = BiJiConfig.Instance.GetBiJiShowDownEventData(11u);
                if (biJiShowDownEvent != null)
                {
                    mHappyCard.text = mHappyCard.text + biJiShowDownEvent.name + "\n";
                }
            }
            if ((cardtype & 0x1000u) > 0)
            {
                biJiShowDownEvent = BiJiConfig.Instance.GetBiJiShowDownEventData(12u);
                if (biJiShowDownEvent != null)
                {
                    mHappyCard.text = mHappyCard.text + biJiShowDownEvent.name + "\n";
                }
            }
        }
    }
}
