/*
 * Shows the label at full opacity by setting its alpha to BiJiGlobal.MaxAlpha and activating its
 * game object.
 */
using UnityEngine;

namespace BiJi
{
    public class BiJiRemindRoleHost : MonoBehaviour
    {
        public UIGrid mGrid;
        public UILabel mLabel;

        /// <summary>
        /// 展示弹屏界面
        /// </summary>
        public void ShowRoleHostGUI()
        {
            mLabel.alpha = BiJiGlobal.MaxAlpha;
            mLabel.gameObject.SetActive(true);
        }
    }
}
