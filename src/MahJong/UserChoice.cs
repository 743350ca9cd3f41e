/*
 * Rebuilds a grid of choice buttons from a bit set of offered operations. The grid is emptied,
 * then one UserChoiceCell prefab instance is added for each recognised bit that is set, in a fixed
 * order, and a final button with value 0 is always added. The lowest three bits are grouped into a
 * single button that carries all of them.
 */
using System;
using UnityEngine;

namespace MahJong
{
    public class UserChoice : MonoBehaviour 
    {
        public UIGrid mChoiceGrid;
        public void ShowUserChoice(uint choice)
        {
            DestroyUserChoice();
            if ((choice & 0x00000010) > 0)
            { //胡必选
                AddChoice(0x00000010);
            }
            if ((choice & 0x00000020) > 0)
            {//杠必选
                AddChoice(0x00000020);
            }
            if ((choice & 0x00000100) > 0)
            {//碰必选
                AddChoice(0x00000100);
            }
            if ((choice & 0X00000200) > 0)
            {//听必选
                AddChoice(0X00000200);
            }

            if ((choice & 0x00000040) > 0)
            {//右吃必选
                AddChoice(0x00000040);
            }
            if ((choice & 0x00000080) > 0)
            {//中吃必选
                AddChoice(0x00000080);
            }
            // All set bits among the lowest three share one button; for example, choice 0x15
            // yields a 0x10 button, then one with 0x05, then the 0 button.
            if (Convert.ToBoolean(choice & 0x00000007) == true)
            {  //吃牌之前要特殊处理割选
                choice &= 0x00000007;
                AddChoice(choice);
            }
            AddChoice(0x00000000);//过必选
        }
        private void AddChoice(uint wik)
        {
            // Loads the cell prefab through ResourcesManager and parents it under the grid; the
            // grid is repositioned again after the cell is set up.
            GameObject mChoice = NGUITools.AddChild(mChoiceGrid.gameObject, ResourcesManager.Instance.GetResources("Prefab/GUI/MahJong/UserChoiceCell") as GameObject);
            mChoiceGrid.Reposition();
            if (null == mChoice)
            {
                return;
            }
            UserChoiceCell mChoiceCell = mChoice.GetComponent<UserChoiceCell>();
            if (null == mChoiceCell)
            {
                return;
            }
            mChoiceCell.ShowChoiceTex(wik);
            mChoiceGrid.Reposition();
        }
        private void DestroyUserChoice()
        {
            // Destroy only takes effect at the end of the frame, so childCount stays fixed during
            // this loop, and DetachChildren takes the old cells out of the grid at once, before
            // new ones are added.
            for (int i = 0; i < mChoiceGrid.transform.childCount; i++)
            {
                Destroy(mChoiceGrid.transform.GetChild(i).gameObject);
            }
            mChoiceGrid.transform.DetachChildren();
        }
    }
}
