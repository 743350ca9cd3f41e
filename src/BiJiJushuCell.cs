/*
 * Fills one round-count option cell of the room-creation screen from a CreateRoomData. RefreshGUI
 * stores the data and writes both labels. OnRefresh and OnRefreshDaiKai then rewrite only the cost
 * label from a different item-count field of that stored data, so RefreshGUI must have run first
 * with non-null data. Every refresh path greys the icon and shows the free sprite when the
 * player's Free flag is set.
 */
using UnityEngine;

public class BiJiJushuCell : MonoBehaviour
{
    public UILabel mLabelInfo;
	public UILabel mLableNum;
    public UISprite mSpriteIcon;
    public UISprite mSpriteFree;
    public CreateRoomData mCreateRoomData;

    /// <summary>
    /// Filled in Awake from the module manager.
    /// </summary>
    private BiJiPrivateRoomModule mPrivateRoomMoudle;

    private void Awake()
    {
        mPrivateRoomMoudle = ModuleManager.Instance.GetModule<BiJiPrivateRoomModule>();
    }

    public void RefreshGUI( CreateRoomData RoomData )
    {
        if( RoomData == null )
        {
            // A null argument keeps the previously stored data and leaves the labels as they were.
            return;
        }
        mCreateRoomData = RoomData;

		// A cost of zero shows message 177 in place of the number; for example, 0 gives that
		// message and 3 gives "3".
		string tempConsume = mCreateRoomData.comsume_item_num == 0 ? MessageConfig.Instance.GetString (177) : mCreateRoomData.comsume_item_num.ToString ();

        mLabelInfo.text = string.Format( MessageConfig.Instance.GetString( 198 ), mCreateRoomData.game_count.ToString() );

        if( null != mLableNum )
        {
			mLableNum.text = string.Format( MessageConfig.Instance.GetString( 214 ), tempConsume );
        }


        PlayerData pd = ModuleManager.Instance.GetModule<PlayerData>();

        // This only switches the free look on; none of these methods switch it back off when Free
        // is false.
        if( pd.Free == true )
        {
            mSpriteIcon.SetTextureGray( true );
            mSpriteFree.alpha = 1.0f;
        }
    }

    public void SetTextColor()
    {
        if( this.transform.GetComponent<UIToggle>().value )
        {
        }
    }

    /// <summary>
    /// AAPay picks the field: false reads comsume_item_num and true reads aa_item_num. The same
    /// zero rule then turns the chosen count into the text placed in template 214.
    /// </summary>
    public void OnRefresh(bool AAPay)
    {
		if (!AAPay) {

			string tempConsume = mCreateRoomData.comsume_item_num == 0 ? MessageConfig.Instance.GetString (177) : mCreateRoomData.comsume_item_num.ToString ();

			if (null != mLableNum) {
				mLableNum.text = string.Format (MessageConfig.Instance.GetString (214), tempConsume);
			}

		} else {

			string tempConsume = mCreateRoomData.aa_item_num == 0 ? MessageConfig.Instance.GetString (177) : mCreateRoomData.aa_item_num.ToString ();

			if (null != mLableNum) {
				mLableNum.text = string.Format (MessageConfig.Instance.GetString (214), tempConsume);
			}

		}

        PlayerData pd = ModuleManager.Instance.GetModule<PlayerData>();

        if (pd.Free == true)
        {
            mSpriteIcon.SetTextureGray(true);
            mSpriteFree.alpha = 1.0f;
        }
    }

    /// <summary>
    /// Same as OnRefresh, but the cost comes from dk_item_num.
    /// </summary>
    public void OnRefreshDaiKai()
    {
		string tempConsume = mCreateRoomData.dk_item_num == 0 ? MessageConfig.Instance.GetString (177) : mCreateRoomData.dk_item_num.ToString ();

		if (null != mLableNum) {
			mLableNum.text = string.Format (MessageConfig.Instance.GetString (214), tempConsume);
		}

		PlayerData pd = ModuleManager.Instance.GetModule<PlayerData>();

        if (pd.Free == true)
        {
            mSpriteIcon.SetTextureGray(true);
            mSpriteFree.alpha = 1.0f;
        }
    }
}
