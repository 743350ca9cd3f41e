/*
 * A seat's player panel that shows the avatar, name, score, online state, chat text, face and
 * voice animations, and on mahjong seats the flower count and a head-movement tween. Awake
 * registers RefreshTimer as a repeating global timer event, which counts down the chat text
 * bubble, and OnDestroy removes that event again. Player lookups go through the current scene: a
 * mahjong scene is tried first where it matters, otherwise the BiJi game scene. Avatar textures
 * and WeChat names come from HeadPoolModule, keyed by the player's username and pid.
 */
using UnityEngine;
using BiJi;

namespace BiJi
{
    public class RoleInfo : MonoBehaviour
    {
        public Transform headNode;
        public UITexture mTextureHead;
        public UISprite mSpriteMask;
        public UILabel mLabelName;
        public UILabel mLabelScore;
        public GameObject mOnlineObject;
        public ButtonScript mButtonHead;
        private BiJiModule mRunFastModule;
        public ChatTextBorder mChatTextBorder;
        public ChatFaceAnimation mChatFaceAnimation;
        public ChatFaceAnimation mChatVoiceAnimation;
        public TweenPosition mTweenPosition;    // 麻将：头像移到牌桌上的位置
        public UILabel mLabelFlowerCount;       // 麻将：花牌数
        /// <summary>
        /// Timer ticks left before the chat text bubble hides; -1 means no countdown. ShowChatText
        /// sets it, and RefreshTimer decrements it on each tick.
        /// </summary>
        private int mTextTimeTotal = -1;
        private int mFaceTimeTotal = -1;
        /// <summary>
        /// Id of the registered global timer event. 0 means none is registered, which Awake checks
        /// and OnDestroy restores.
        /// </summary>
        private int mTimerID;

        /// <summary>
        /// 玩家数据
        /// </summary>
        private PlayerData mPlayerData;

        private void Awake()
        {
            // A non-zero id means the timer is already registered, so a second Awake adds no
            // duplicate event and skips the module lookups.
            if (mTimerID != 0)
            {
                return;
            }
            mTimerID = GAMETimer.GlobalTimerTrigger.AddTimerEvent(RefreshTimer, 1, true);
            mRunFastModule = ModuleManager.Instance.GetModule<BiJiModule>();
            mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        }

        private void OnDestroy()
        {
            GAMETimer.GlobalTimerTrigger.RemoveTimerEvent(mTimerID);
            mTimerID = 0;
        }

        /// <summary>
        /// Looks up the pooled texture by OpenID and RoleID. A null result leaves the current
        /// avatar texture in place.
        /// </summary>
        public void RefreshHeadTexture(WeChatData Data)
        {
            if (Data == null)
            {
                return;
            }
            HeadPoolModule headPoolModule = ModuleManager.Instance.GetModule<HeadPoolModule>();
            Texture2D texture = headPoolModule.GetWeChatTextData(Data.OpenID, Data.RoleID);
            if (null != texture)
            {
                this.mTextureHead.mainTexture = texture;
            }
        }

        /// <summary>
        /// A mahjong player's name wins. Otherwise the BiJi player's WeChat name is shortened to
        /// fit the label. ShowName_PlanB is used when no WeChat data exists or a UnityException is
        /// thrown.
        /// </summary>
        public void ShowName(ulong id)
        {
            try
            {
                if (null == this.mLabelName)
                {
                    return;
                }
                // 麻将座位：麻将玩家的名字
                MahJong.MahJongPlayer mahJongPlayer = GetMahJongPlayer(id);
                if (mahJongPlayer != null)
                {
                    this.mLabelName.text = mahJongPlayer.PlayerInfo.name;
                    return;
                }
                var scene = Game.Instance.CurScene as BiJiGameScene;
                if (scene == null)
                {
                    return;
                }
                BiJiPlayer player = scene.GetRolePlayer(id);
                if (player == null)
                {
                    return;
                }
                HeadPoolModule headPoolModule = ModuleManager.Instance.GetModule<HeadPoolModule>();

                if (headPoolModule == null)
                {
                    return;
                }
                WeChatData data = headPoolModule.GetWeChatBaseData(player.PlayerInfo.username, player.PlayerInfo.pid);
                if (data == null)
                {
                    this.ShowName_PlanB(id);
                    return;
                }
                GameDebug.Log(string.Format(" ============== RoleInfo.ShowName - WeChat.Name : {0}", data.Name));
                this.mLabelName.text = data.Name;
                var bHeadValueTooLong = this.mLabelName.text;
                string aHeadValue = string.Empty;
                // NGUI Wrap fits the text into the label's height, returns false when it does not
                // fit, and puts the fitting part in aHeadValue. For example, if "ABCDEFG" fits
                // only as "ABCDE", the label shows "ABCD...".
                var bIsStop = this.mLabelName.Wrap(bHeadValueTooLong, out aHeadValue, this.mLabelName.height);
                if (!bIsStop)
                {
                    aHeadValue = aHeadValue.Substring(0, aHeadValue.Length - 1);
                    aHeadValue += "...";
                }
                this.mLabelName.text = aHeadValue;
            }
            catch (UnityException ex)
            {
                GameDebug.Log(string.Format("昵称显示出现异常：{0}", ex.Message));
                this.ShowName_PlanB(id);
            }
        }

        /// <summary>
        /// Fallback that shows the player's own name from PlayerInfo, with no WeChat lookup and no
        /// truncation.
        /// </summary>
        private void ShowName_PlanB(ulong id)
        {
            if (null == this.mLabelName)
            {
                return;
            }
            var scene = Game.Instance.CurScene as BiJiGameScene;
            if (scene == null)
            {
                return;
            }
            BiJiPlayer player = scene.GetRolePlayer(id);
            if (player == null)
            {
                return;
            }
            this.mLabelName.text = player.PlayerInfo.name;

        }

        public void ShowMask(bool state)
        {
            if (null == this.mSpriteMask)
            {
                return;
            }
            // Shows the mask at MahJongGlobal.MaxAlpha and hides it at MinAlpha; the object itself
            // stays active.
            this.mSpriteMask.alpha = state ? MahJongGlobal.MaxAlpha : MahJongGlobal.MinAlpha;
        }

        public void ShowReady(bool state)
        {
        }

        /// <summary>
        /// BiJi-scene counterpart of ShowHead. It resolves the player by id and keeps the old
        /// texture when the pool has none.
        /// </summary>
        public void RefreshHeadTexture(ulong ID)
        {
            if (null == this.mTextureHead)
            {
                return;
            }
            var scene = Game.Instance.CurScene as BiJiGameScene;
            if (scene == null)
            {
                return;
            }
            BiJiPlayer player = scene.GetRolePlayer(ID);
            if (player == null)
            {
                return;
            }
            HeadPoolModule headPoolModule = ModuleManager.Instance.GetModule<HeadPoolModule>();
            Texture2D texture = headPoolModule.GetWeChatTextData(player.PlayerInfo.username, player.PlayerInfo.pid);
            if (null != texture)
            {
                this.mTextureHead.mainTexture = texture;
            }
        }

        private void RefreshTimer()
        {
            // Post-decrement compares the old value. After ShowChatText sets N, the bubble hides
            // on tick N+1, then the counter goes negative and stays off 0 until the next text.
            if (this.mTextTimeTotal-- == 0)
            {
                this.mChatTextBorder.gameObject.SetActive(false);
            }
            if (this.mFaceTimeTotal-- == 0)
            {
            }
        }

        public void RefreshOnlineState(bool state)
        {
            if (null == this.mOnlineObject)
            {
                return;
            }
            this.mOnlineObject.gameObject.SetActive(state);
        }

        public void ShowScore(long score)
        {
            this.mLabelScore.text = score.ToString();
        }

        public void ShowChatText(string text)
        {
            // The display time comes from the World channel configuration and is set before the
            // bubble is shown, which restarts any running countdown.
            this.mTextTimeTotal = ChatConfig.Instance.GetChannelTextTime(EnumChatType.World);
            this.mChatTextBorder.ShowChannelTextInfo(text);
        }

        public void ShowChatFace(string text)
        {
            this.mFaceTimeTotal = ChatConfig.Instance.GetChannelTextTime(EnumChatType.Expression);
            // The text must be an integer face index; int.Parse throws FormatException on anything
            // else.
            this.mChatFaceAnimation.ShowFaceAnimation(int.Parse(text));
        }

        // 以下是麻将座位用的
        MahJong.MahJongPlayer GetMahJongPlayer(ulong id)
        {
            // Returns null outside a mahjong scene, which is what lets ShowName fall through to
            // the BiJi lookup.
            var scene = Game.Instance.CurScene as MahJong.MahJongGameScenes;
            return scene == null ? null : scene.GetRolePlayer(id);
        }

        public void ShowHead(ulong id)
        {
            MahJong.MahJongPlayer player = GetMahJongPlayer(id);
            if (player == null || null == this.mTextureHead)
            {
                return;
            }
            HeadPoolModule headPoolModule = ModuleManager.Instance.GetModule<HeadPoolModule>();
            Texture2D texture = headPoolModule.GetWeChatTextData(player.PlayerInfo.username, player.PlayerInfo.pid);
            if (null != texture)
            {
                this.mTextureHead.mainTexture = texture;
            }
        }

        public void ShowMoney(ulong id)
        {
            MahJong.MahJongPlayer player = GetMahJongPlayer(id);
            if (player == null || null == this.mLabelScore)
            {
                return;
            }
            // Mahjong seats show money through the same score label as ShowScore.
            ShowScore(player.PlayerInfo.money);
        }

        public void MoveHead()
        {
            // Plays the tween from its from position toward its to position, where
            // SimulationMoveHead jumps directly.
            this.mTweenPosition.PlayForward();
        }

        // 重连时直接放到终点，不播动画
        public void SimulationMoveHead()
        {
            this.mTweenPosition.transform.localPosition = this.mTweenPosition.to;
        }

        // -1 清空
        public void RefreshFlowerCount(int count)
        {
            if (null == this.mLabelFlowerCount)
            {
                return;
            }
            // For example, 3 shows "3", while -1 or any negative count shows an empty label.
            this.mLabelFlowerCount.text = count < 0 ? string.Empty : count.ToString();
        }

        public void RefreshVoiceState(bool state)
        {
            if (state)
            {
                // Starting voice shows the voice animation at index 0 and hides any chat text
                // bubble; the text countdown itself keeps running.
                this.mChatVoiceAnimation.ShowVoiceAnimation(0);
                mChatTextBorder.gameObject.SetActive(false);
            }
            else
            {
                this.mChatVoiceAnimation.HideFaceAnimation();
            }
        }
    }
}
