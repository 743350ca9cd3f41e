/*
 * One cell in a head picker: it holds a portrait id, shows the matching head texture and can mark
 * itself checked.
 */
#region using
using UnityEngine;

#endregion

/// <summary>
/// 更换头像cell
/// </summary>
public class TextureChangeHeadCell : MonoBehaviour {
      
        #region variable
        public UITexture mTextureHead;
        public UIToggle mToggleCheck;

        private HeadPoolModule mHeadPoolModule;

        /// <summary>
        /// Stays -1 until OnRefreshTextureHead assigns an id.
        /// </summary>
        public int mPortraitId = -1;

        #endregion


    #region property
        /// <summary>
        /// 获取set方法
        /// </summary>
        public int PortraitId
        {
            get { return mPortraitId; }
            set { mPortraitId = value;}
        }
        #endregion


    #region function
        /// <summary>
        /// 刷新头像
        /// </summary>
        /// <param name="count"></param>
        public void OnRefreshTextureHead(int count)
        {
            // The id is stored first, then mapped to a resource name by PlayerConfig and loaded
            // through ResourcesManager; the result is cast to Texture.
            mPortraitId = count;
            string str_header = PlayerConfig.Instance.GetHeadString(count);
            mTextureHead.mainTexture = (Texture)ResourcesManager.Instance.GetResources(str_header);
        }
        /// <summary>
        /// 刷新头像selet
        /// </summary>
        public void OnRefreshCheck()
        {
            // Only ever sets the toggle on; nothing here turns it off.
            mToggleCheck.value = true;
        }
        #endregion

}
