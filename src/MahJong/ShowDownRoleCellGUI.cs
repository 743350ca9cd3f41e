/*
 * Fills one player's row on the settlement screen: banker mark, name, head image, net money,
 * win-type marks, the mCathLabel text, and a list of score entries. RefreshPlayerInfo stores the
 * player and settlement data and then runs each refresher, all of which read that stored state and
 * the current MahJongGameScenes. The head and nickname notifications rerun only those two
 * refreshers, so an image or name that arrives later still appears. Score entries go into the
 * ShowDownScore slots of mScorelist, in order, from the settlement events, plus one optional extra
 * entry.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using SolnoVia;
using ProtoBuf;

namespace MahJong
{
    // <結算玩家信息界面
    public class ShowDownRoleCellGUI : MonoBehaviour
    {
        public UISprite mSpriteBanker;                          // 庄家标识
        public UILabel mLabelName;                              // 角色名称
        public UILabel mLabelMoney;                             // 金币
        public UITexture mTextureHead;
        public UISprite mZiMoHuPai;
        public UISprite mXiaoHuPai;
        public UISprite mDianPaoPai;

        public UIFont mWinAtlas;
        public UIFont mLoseAtlas;


        private PlayerData mPlayerModule;
        private MahJongPlayer mPlayerData;
        private MsgShowDown mShowDownData;
        private List<MsgShowDownEvent> mShowDownEvent;
        /// <summary>
        /// RefreshScoreGUI fills these slots in list order, so the list length caps how many score
        /// entries one row can show.
        /// </summary>
        public List<ShowDownScore> mScorelist;

        public UILabel mCathLabel;

        private void Awake()
        {
            // These subscriptions are removed in OnDestroy with the same keys and handlers, so the
            // two lists must stay paired.
            MessageController.Instance.AddNotification("REF_HEAD", NotificationRefreshNetWorkHead);
            MessageController.Instance.AddNotification("REF_NICKNAME", NotificationRefreshNetWorkName);
        }

        private void OnDestroy()
        {
            MessageController.Instance.RemoveNotification("REF_HEAD", NotificationRefreshNetWorkHead);
            MessageController.Instance.RemoveNotification("REF_NICKNAME", NotificationRefreshNetWorkName);
        }


        public void RefreshPlayerInfo(MahJongPlayer PlayerData, MsgShowDown ShowDownData)
        {
            // If either argument is null, the row is left untouched and keeps whatever it showed
            // before.
            if (PlayerData == null || ShowDownData == null)
            {
                return;
            }

            mPlayerData = PlayerData;
            mShowDownData = ShowDownData;
            mShowDownEvent = ShowDownData.event_count;

            // The refreshers read the three fields assigned above, so those assignments must come
            // first.
            RefreshHead();
            RefreshBanker();
            RefreshMoney();
            RefreshName();
            RefreshHuPaiState();
            RefreshScoreGUI();
            RefreshCathen();
        }

        private void RefreshHead()
        {
            HeadPoolModule headPoolModule = ModuleManager.Instance.GetModule<HeadPoolModule>();
            Texture2D tex = headPoolModule.GetWeChatTextData(mPlayerData.PlayerInfo.username, mPlayerData.PlayerInfo.pid);
            // When the pool has no texture yet, the old image stays, and a later REF_HEAD
            // notification reruns this.
            if (null != tex)
            {
                mTextureHead.mainTexture = tex;
            }
        }

        private void RefreshName()
        {
            MahJongGameScenes gameScenes = Game.Instance.CurScene as MahJongGameScenes;
            if(gameScenes  == null)
            {
                return;
            }

            // The local player's name is recoloured with SelfNameColor. The colour is applied even
            // if the name lookup below returns nothing, in which case the label text stays as it
            // was.
            if(mShowDownData.roleid == gameScenes.CurrPlayerData.PID)
            {
                mLabelName.color = (MahJongGlobal.SelfNameColor);
            }

            HeadPoolModule headPoolModule = ModuleManager.Instance.GetModule<HeadPoolModule>(); 
            WeChatData weChatData = headPoolModule.GetWeChatBaseData(mPlayerData.PlayerInfo.username, mPlayerData.PlayerInfo.pid);
            if (weChatData == null)
            {
                return;
            }
            mLabelName.text = weChatData.Name;
        }

        private void RefreshBanker()
        {
            MahJongGameScenes gameScenes = Game.Instance.CurScene as MahJongGameScenes;
            if (gameScenes == null)
            {
                return;
            }

            // The banker mark is shown or hidden through alpha, not by activating the object.
            if (gameScenes.CurrBankerId == mPlayerData.PlayerInfo.pid)
            {
                mSpriteBanker.alpha = (1);
            }
            else
            {
                mSpriteBanker.alpha = (0);
            }
        }

        private void RefreshMoney()
        {
            MahJongGameScenes gameScenes = Game.Instance.CurScene as MahJongGameScenes;
            if (gameScenes == null)
            {
                return;
            }

            // The net result is money plus pack_score. For example, money -30 and pack_score 10
            // give -20, so the lose font and string 69 display 20. A total of exactly 0 also takes
            // the lose branch.
            long currScore = mShowDownData.money + mShowDownData.pack_score;
            if (currScore > 0)
            {
                mLabelMoney.bitmapFont = mWinAtlas;
                mLabelMoney.text = string.Format(MessageConfig.Instance.GetString(68), (mShowDownData.money + mShowDownData.pack_score).ToString());
            }
            else
            {
                mLabelMoney.bitmapFont = mLoseAtlas;
                mLabelMoney.text = string.Format(MessageConfig.Instance.GetString(69), Mathf.Abs(mShowDownData.money + mShowDownData.pack_score));
            }
        }

        private void RefreshHuPaiState()
        {
            MahJongGameScenes gameScenes = Game.Instance.CurScene as MahJongGameScenes;
            if (gameScenes == null)
            {
                return;
            }

            // 置红部分的子节点
            mXiaoHuPai.alpha = 0;
            mZiMoHuPai.alpha = 0;

            // The self-draw mark needs both the eMahJongStateZiMo state and a hukind in the
            // message.
            if (gameScenes.mFSM.State != null && gameScenes.mFSM.State.State == TMahJongState.eMahJongStateZiMo && mShowDownData.hukindSpecified)
            {
                mZiMoHuPai.alpha = 1;
            }


            // In eMahJongStateHuPai, a player with a hukind gets mXiaoHuPai. Otherwise, a positive
            // money value shows mDianPaoPai instead.
            if (gameScenes.mFSM.State != null && gameScenes.mFSM.State.State == TMahJongState.eMahJongStateHuPai)
            {
                if (mShowDownData.hukindSpecified)
                {
                    mXiaoHuPai.alpha = 1;
                }
                else if(mShowDownData.money > 0)
                {
                    mDianPaoPai.alpha = 1;
                }
            }
        }

        private void RefreshCathen()
        {
            // Cleared first so the label stays empty when mPlayerData is missing.
            mCathLabel.text = string.Empty;
            if(mPlayerData  == null)
            {
                return;
            }
            // A count above 1 uses string 212, formatted with no arguments. A count of 0 or 1 uses
            // string 213.
            if (mPlayerData.GetCathCount > 1)
            {
                mCathLabel.text = string.Format(MessageConfig.Instance.GetString(212), new System.Object[] { });
            }
            else
            {
                mCathLabel.text = MessageConfig.Instance.GetString(213);
            }
        }

        private void NotificationRefreshNetWorkHead(Notification notify)
        {
            RefreshHead();
        }

        private void NotificationRefreshNetWorkName(Notification notify)
        {
            RefreshName();
        }


#region 刷新每个玩家的得分列表
        /// <summary>
        /// 刷新ScoreGUI
        /// </summary>
        private void RefreshScoreGUI()
        {
            // This return and the next two come before the slots are cleared, so on these exits
            // the slots keep their old text.
            if(mScorelist.Count <= 0)
            {
                return;
            }

            mPlayerModule = ModuleManager.Instance.GetModule<PlayerData>();
            MahJongRoomData roomData = MahJongConfig.Instance.GetMahJongRoomData(mPlayerModule.SelectRoom);
            if (roomData == null)
            {
                return;
            }

            Dictionary<uint, MahJongShowDownEvent> Dict = MahJongConfig.Instance.GetMahjongShowDownEventData();
            if (Dict.Count <= 0)
            {
                return;
            }

            // Every slot is blanked before refilling, so slots past the last entry end up empty.
            for (int i = 0; i < mScorelist.Count; i++)
            {
                ShowDownScore Score = mScorelist[i];
                if (null == Score)
                {
                    continue;
                }

                Score.mName.text = string.Empty;
                Score.mScore.text = string.Empty;
            }
    
            int Index = 0;
            // Only events found in the config table take a slot, so slots stay packed with no
            // gaps. Matching events beyond the last slot are not shown.
            for (int i = 0; i < mShowDownEvent.Count; i++)
            {
                MsgShowDownEvent msgShowDownEvent = mShowDownEvent[i];
                if (null == msgShowDownEvent)
                {
                    continue;
                }

                if (Dict.ContainsKey(msgShowDownEvent.event_id) && Index < mScorelist.Count)
                {
                    // Index advances even when the slot is null, so a null slot still uses up its
                    // position.
                    ShowDownScore Score = mScorelist[Index++];
                    if (null == Score)
                    {
                        continue;
                    }

                    Score.RefreshScore(Dict[msgShowDownEvent.event_id], msgShowDownEvent.count);
                }
            }

            // 因为假八的特殊性，无法获取假八的个数，只能判断假八出现时累计的分值
            if (mShowDownData.hard_flower.Equals(8u) && Index < mScorelist.Count)
            {
                // The extra entry takes the next free slot after the event entries. If every slot
                // is already used, it is not shown.
                ShowDownScore Score = mScorelist[Index++];
                if (null == Score)
                {
                    return;
                }
                // Drawn in yellow through the second RefreshScore overload. A score of 2 produces
                // the text "+2fen".
                Score.RefreshScore("假八", "+"+ getJiaBaScore().ToString()+"fen", Color.yellow);
            }
        }

        /// <summary>
        /// 获取假八分值
        /// </summary>
        /// <returns></returns>
        private int getJiaBaScore()
        {
            // The result is 0 to 2. One point comes from the special_kind flag or, only when that
            // flag is clear, from a positive CurrLeiBaoTaCount, never both. One more point is
            // added when GetCathCount exceeds 1. For example, the flag set with GetCathCount 2
            // gives 2.
            int Score = 0;
            MahJongGameScenes scenes = Game.Instance.CurScene as MahJongGameScenes;
            if(scenes == null)
            {
                // Without a game scene, the score is 0.
                return Score;
            }
            if ((scenes.CurrMsgPrivateRoom.special_kind & 4194304u) > 0)
            {
                Score ++;
            }
            else  if(scenes.CurrLeiBaoTaCount > 0)
            {
                Score ++;
            }

            if (mPlayerData.GetCathCount > 1)
            {
                Score ++;
            }

            return Score;
        }
        #endregion
    }
}
