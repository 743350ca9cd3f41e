/*
 * Shows the rules text for a mahjong mode and closes itself when either the background sprite or
 * the return button is clicked. OnLoad chooses a room type, shows doc string 12 for MJ_203 and doc
 * string 11 for any other value, and turns each literal backslash-n pair into a real line break.
 */
namespace MahJong
{
    /// <summary>
    /// 麻将玩法说明：红中麻将（MJ_203）显示说明12，其余显示说明11
    /// </summary>
    public class MahJongRuleGUI : BaseUI
    {
        public UISprite mSpriteBackGround;
        public UIButton mButtonReturn;
        public UILabel mLabelRule;

        public override EnumUIType GetUIType()
        {
            return EnumUIType.MahJongRuleGUI;
        }

        protected override void OnLoad()
        {
            UIManager.SetButtonEventHandler(mSpriteBackGround.gameObject, EnumButtonEvent.OnClick, CloseUI, 0, 0);
            UIManager.SetButtonEventHandler(mButtonReturn.gameObject, EnumButtonEvent.OnClick, CloseUI, 0, 0);
            // 牌桌里看当前房间，创建房间时看选中的玩法
            string room = ModuleManager.Instance.GetModule<PrivateRoomModule>().RoomType;
            // When the current scene is the mahjong table, the player's selected room overrides
            // the room type from the private room module.
            if (Game.Instance.CurScene is MahJongGameScenes)
            {
                room = ModuleManager.Instance.GetModule<PlayerData>().SelectRoom;
            }
            mLabelRule.text = ClientConfig.Instance.GetDocString(room == "MJ_203" ? 12 : 11).Replace(@"\n", "\n");
            base.OnLoad();
        }

        private void CloseUI(ButtonScript obj, object args, int param1, int param2)
        {
            UIManager.GetInstance().CloseUI(EnumUIType.MahJongRuleGUI);
        }
    }
}
