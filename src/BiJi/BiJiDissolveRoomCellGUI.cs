/*
 * Fills one row of the dissolve vote list with the player's name and either the agree or the
 * no-vote sprite, depending on IsRelieve. The name comes from HeadPoolModule's WeChat data when
 * there is any, and from PlayerInfo otherwise.
 */
using UnityEngine;
using SolnoVia;
namespace BiJi
{
    public class BiJiDissolveRoomCellGUI : MonoBehaviour
	{
        public UILabel mLabelName;
		public UISprite mUISpriteAgree;
		public UISprite mUISpriteNoVote;
		public void RefreshCellGUI(BiJiPlayer player)
		{
            // For a null player, or when HeadPoolModule is missing, the row keeps its previous
            // content.
            if (player == null)
            {
                return;
            }
            HeadPoolModule module = ModuleManager.Instance.GetModule<HeadPoolModule>();
            if (module == null)
            {
                return;
            }
            WeChatData weChatBaseData = module.GetWeChatBaseData(player.PlayerInfo.username, player.PlayerInfo.pid);
            if (weChatBaseData == null)
            {
                this.mLabelName.text = player.PlayerInfo.name;
            }
            else
            {
                this.mLabelName.text = weChatBaseData.Name;
            }
			if (player.IsRelieve())
			{
				this.mUISpriteAgree.alpha = 1f;
				this.mUISpriteNoVote.alpha = 0f;
			}
			else
			{
				this.mUISpriteNoVote.alpha = 1f;
				this.mUISpriteAgree.alpha = 0f;
			}
		}
	}
}
