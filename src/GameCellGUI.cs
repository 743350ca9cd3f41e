/*
 * Fills a room cell from a GameData and a RoomData. The room's MahJongConfig entry decides whether
 * an animated prefab or a flat background texture is shown. An optional effect prefab is then
 * added, and the icon, name sprite and label are set from the RoomData.
 */
using UnityEngine;

public class GameCellGUI : MonoBehaviour
{
    public UITexture mRoomBG;
    public UISprite mRoomIcon;
    public UISprite mRoomGold;
    public UILabel mRoomFlower;
    private GameObject mFuzimiaoSpine;

    public void RefreshGame(GameData gameData, RoomData roomData)
    {
        if (gameData == null)
        {
            return;
        }
        if (roomData == null)
        {
            return;
        }

        MahJongRoomData mMahJongRoomData = MahJongConfig.Instance.GetMahJongRoomData(roomData.room_type);
        // With no config entry for room_type nothing on the cell changes, not even the icon, name
        // sprite or flower label.
        if (mMahJongRoomData != null)
        {
            GameObject spine = ResourcesManager.Instance.GetResources(mMahJongRoomData.spine_name) as GameObject;
            if (null != spine)
            {
                GameObject spineOBJ = NGUITools.AddChild(this.gameObject, spine);
                // Scales the added child evenly on all three axes by spint_scale, so a value of 1
                // keeps the prefab's own size.
                spineOBJ.transform.localScale = new Vector3(mMahJongRoomData.spint_scale, mMahJongRoomData.spint_scale, mMahJongRoomData.spint_scale);
            }
            else
            {
                mRoomBG.mainTexture = ResourcesManager.Instance.GetResources(roomData.room_back) as Texture2D;
            }

            GameObject effect = ResourcesManager.Instance.GetResources(mMahJongRoomData.effect_name) as GameObject;
            if (null != effect)
            {
                GameObject effecter = NGUITools.AddChild(this.gameObject, effect);
            }

            mRoomIcon.spriteName = roomData.room_icon;
            mRoomGold.spriteName = roomData.room_name;
            mRoomFlower.text = roomData.flower_name;
        }
    }
}
