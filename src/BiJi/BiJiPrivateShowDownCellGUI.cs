/*
 * Fills one player's row on the private-room final results panel: the avatar, display name, id,
 * room-owner badge, a total score drawn in a win or lose bitmap font, and four labelled statistic
 * rows. RefreshPlayerInfo is the entry point. It stores the player and picks that player's entry
 * out of the game-over list by matching role id, and the refresh helpers then read those stored
 * fields. While the row exists it also listens for head and nickname refresh notifications,
 * redrawing the avatar or name once a player has been assigned.
 */
using System.Collections.Generic;
using UnityEngine;
using SolnoVia;

namespace BiJi
{
    public class BiJiPrivateShowDownCellGUI : MonoBehaviour
    {
        /// <summary>
        /// Bitmap font for the total score label when the total is above zero; mLoseAtlas covers
        /// zero and negative totals.
        /// </summary>
        public UIFont mWinAtlas;

        public UIFont mLoseAtlas;

        public UILabel mLabelName;
        
        public UITexture mTextureHead;
        
        public UILabel mLabelID;

        public UILabel mLabelBomb;

        public UISprite mTextureDaYingJia;
        
        public UITexture mTextureHouseOwner;
        
        /// <summary>
        /// Set by RefreshPlayerInfo and null until then, which the notification handlers and
        /// RefreshHouseOwner check before drawing.
        /// </summary>
        private BiJiPlayer mPlayerData = null;
        
        //结算消息
        private MsgCCGameOverInfo mShowDownData = null;
        
        private HeadPoolModule mHeadPoolModule = null;

        /// <summary>
        /// Statistic rows filled in fixed order by RefreshScoreGUI: the game_count value, then the
        /// win, fail and happy scores. Indices 0 to 3 are read, so the list needs at least four
        /// entries.
        /// </summary>
        public List<BiJiShowDownScore> mScorelist;

        /// <summary>
        /// Subscribing in Awake and unsubscribing in OnDestroy keeps the handlers from outliving
        /// the row object.
        /// </summary>
        private void Awake()
        {
            MessageController.Instance.AddNotification("REF_HEAD", NotificationRefreshNetWorkHead);
            MessageController.Instance.AddNotification("REF_NICKNAME", NotificationRefreshNetWorkName);
        }

        private void OnDestroy()
        {
            MessageController.Instance.RemoveNotification("REF_HEAD", NotificationRefreshNetWorkHead);
            MessageController.Instance.RemoveNotification("REF_NICKNAME", NotificationRefreshNetWorkName);
        }
        
        /// <summary>
        /// Draws nothing when the player or showdown data is null. It also draws nothing when
        /// gameover is null, but in that case the player has already been stored. If several
        /// over_info entries share the player's id, the last one wins.
        /// </summary>
        public void RefreshPlayerInfo(BiJiPlayer PlayerData, SolnoVia.MsgCCRoomShowDown ShowDownData, SolnoVia.MsgCCRoomGameOver gameover)
        {
            if (null == PlayerData || null == ShowDownData)
            {
                return;
            }
            
            mPlayerData = PlayerData;
            
            if (null == gameover)
            {
                return;
            }

            for (int i = 0; i < gameover.over_info.Count;i++)
            {
                if (PlayerData.ID == gameover.over_info[i].role_id)
                {
                    mShowDownData = gameover.over_info[i];
                }
            }
            
            // Every helper reads the stored mPlayerData and mShowDownData; only the score rows
            // also take the showdown message, for its game count.
            RefreshHead();
            RefreshName();
            RefreshScoreGUI(ShowDownData);
            RefreshHouseOwner();
            RefreshID();
        }
        
        private void RefreshHead()
        {
            HeadPoolModule module = ModuleManager.Instance.GetModule<HeadPoolModule>();
            // Keeps the current texture when the head pool has no image yet; a later REF_HEAD
            // notification runs this again.
            Texture2D uiTexture = module.GetWeChatTextData(mPlayerData.PlayerInfo.username, mPlayerData.PlayerInfo.pid);
            if (null != uiTexture)
            {
                mTextureHead.mainTexture = uiTexture;
            }
        }
        
        private void RefreshName()
        {
            HeadPoolModule module = ModuleManager.Instance.GetModule<HeadPoolModule>();
            // Prefers the profile name cached in the head pool and falls back to the name in the
            // player's own info.
            WeChatData wechatData = module.GetWeChatBaseData(mPlayerData.PlayerInfo.username, mPlayerData.PlayerInfo.pid);
            if (wechatData == null)
            {
                mLabelName.text = mPlayerData.PlayerInfo.name;
            }
            else
            {
                mLabelName.text = wechatData.Name;
            }
        }

        private void RefreshID()
        {
            // A missing ID label reference just skips this field instead of failing.
            if (null == mLabelID)
            {
                return;
            }
            mLabelID.text = mPlayerData.PlayerInfo.pid.ToString();
        }
        
        /// <summary>
        /// Draws nothing unless the current scene is a BiJi game scene and private room data
        /// exists. A total above zero picks the win font and zero counts as a loss, so a total of
        /// 15 uses mWinAtlas while 0 uses mLoseAtlas.
        /// </summary>
        private void RefreshScoreGUI(SolnoVia.MsgCCRoomShowDown ShowDownData)
        {
            //界面数据
            BiJiGameScene BiJiGameScene = Game.Instance.CurScene as BiJiGameScene;
            if (null == BiJiGameScene)
            {
                return;
            }
            
            PrivateRoomData privateRoomData = ClientConfig.Instance.GetPrivateRoomData();
            if (null == privateRoomData)
            {
                return;
            }

            if (mShowDownData.all_score > 0)
            {
                mLabelBomb.bitmapFont = mWinAtlas;
            }
            else
            {
                mLabelBomb.bitmapFont = mLoseAtlas;
            }
            mLabelBomb.text = mShowDownData.all_score.ToString();

            int index = 0;
            // Rows get their caption text from message ids 700 to 703 in order. A null row stops
            // the filling there, leaving it and every later row untouched.
            BiJiShowDownScore showDownScore = mScorelist[index];
            if (showDownScore == null)
                return;
            showDownScore.mName.text = MessageConfig.Instance.GetString(700);
            showDownScore.mScore.text = ShowDownData.game_count.ToString();
            index++;
            
            showDownScore = mScorelist[index];
            if (showDownScore == null)
                return;
            showDownScore.mName.text = MessageConfig.Instance.GetString(701);
            showDownScore.mScore.text = mShowDownData.win_score.ToString();
            index++;
            
            showDownScore = mScorelist[index];
            if (showDownScore == null)
                return;
            showDownScore.mName.text = MessageConfig.Instance.GetString(702);
            showDownScore.mScore.text = mShowDownData.fail_score.ToString();
            index++;
            
            showDownScore = mScorelist[index];
            if (showDownScore == null)
                return;
            showDownScore.mName.text = MessageConfig.Instance.GetString(703);
            showDownScore.mScore.text = mShowDownData.happy_score.ToString();
            index++;
        }

        private void RefreshWaiBaoScoreGUI()
        {
        }

        /// <summary>
        /// Shows or hides the top-winner marker through alpha, leaving the sprite's object active.
        /// </summary>
        public void RefreshWinTexture(bool state)
        {
            mTextureDaYingJia.alpha = state?1.0f:0.0f;
        }
        
        public void RefreshHouseOwner()
        {
            if (null == mPlayerData)
            {
                return;
            }
            // The badge is also driven by alpha, so its object stays active for owners and
            // non-owners alike.
            if (mPlayerData.IsOwenrRoom())
            {
                mTextureHouseOwner.alpha = 1.0f;
            }
            else
            {
                mTextureHouseOwner.alpha = 0.0f;
            }
        }

        /// <summary>
        /// Ignores head refreshes that arrive before RefreshPlayerInfo has stored a player.
        /// </summary>
        private void NotificationRefreshNetWorkHead(Notification notify)
        {
            if (null == mPlayerData)
            {
                return;
            }
            RefreshHead();
        }

        private void NotificationRefreshNetWorkName(Notification notify)
        {
            if (null == mPlayerData)
            {
                return;
            }
            RefreshName();
        }
    }
}
