/*
 * Displays one digit slot. It sets the number text and shows or hides the label and the selection
 * sprite together; a hidden cell keeps its text.
 */
using UnityEngine;

public class RoomNumberCellGUI: MonoBehaviour
{
    public UILabel mLabelNumber;
    public UISprite mSpriteSelect;
    public void RefreshGUI(int Number,bool State)
    {
        this.mLabelNumber.text = Number.ToString();
        this.mLabelNumber.gameObject.SetActive(State);
        this.mSpriteSelect.gameObject.SetActive(State);
    }
}
