/*
 * Shows one choice button and handles its click. The sprite comes from MahJongCardConfig by choice
 * value, and any value with one of the lowest three bits uses texture index 2. The value is bound
 * as param1. On click, a value with at least two of the LEFT, MIDDLE and RIGHT flags, or a gang
 * choice while several gang cards exist, raises MJ_HU_CE and then MJ_SW_CP instead of acting at
 * once; any other value goes to the server through SendUserOperate.
 */
using System;
using UnityEngine;

namespace MahJong
{
    public class UserChoiceCell : MonoBehaviour 
    {
        public UISprite mUserChoiceTex;
        public void ShowChoiceTex(uint WIK)
        {
            if(Convert.ToBoolean(WIK & 0x00000007))
            {
                mUserChoiceTex.spriteName = MahJongCardConfig.Instance.GetUserChoiceTexture(2);
            }
            else
            {
                mUserChoiceTex.spriteName = MahJongCardConfig.Instance.GetUserChoiceTexture(WIK);
            }
            // WIK is stored as an int handler param, and the click handler casts it back to
            // TMahJongASK.
            UIManager.SetButtonEventHandler(mUserChoiceTex.gameObject, EnumButtonEvent.OnClick, SelectButtonEvent, (int)WIK, 0);
        }
        private void SelectButtonEvent(ButtonScript obj, object args, int param1, int param2)
        {
            MahJongModule mMahJongModule = ModuleManager.Instance.GetModule<MahJongModule>();
            if (null == mMahJongModule)
            {
                return;
            }

            MahJongGameScenes mGameScenes = Game.Instance.CurScene as MahJongGameScenes;
            if (null == mGameScenes)
            {
                return;
            }
            SolnoVia.TMahJongASK mAsk = (SolnoVia.TMahJongASK)param1;
            // With two or more of these flags the choice is not final, so nothing is sent to the
            // server here; the whole flag set travels as the MJ_SW_CP payload.
            if ((Convert.ToBoolean(mAsk & SolnoVia.TMahJongASK.AS_LEFT) && Convert.ToBoolean(mAsk & SolnoVia.TMahJongASK.AS_RIGHT))
                || (Convert.ToBoolean(mAsk & SolnoVia.TMahJongASK.AS_LEFT) && Convert.ToBoolean(mAsk & SolnoVia.TMahJongASK.AS_MIDDLE))
                || (Convert.ToBoolean(mAsk & SolnoVia.TMahJongASK.AS_RIGHT) && Convert.ToBoolean(mAsk & SolnoVia.TMahJongASK.AS_MIDDLE)))
            {
                Notification mHideFan = new Notification("MJ_HU_CE", this, null);
                mHideFan.Send();

                Notification mNF = new Notification("MJ_SW_CP", this, (uint)mAsk);
                mNF.Send();
                return;
            }
            // A gang choice with more than one candidate card is not sent either; here MJ_SW_CP
            // carries a null payload, unlike the flag set above.
            if (mGameScenes.CurrGangCardlist.Count > 1 && mAsk == SolnoVia.TMahJongASK.AS_GANGCARD)
            {
                Notification mHideFan = new Notification("MJ_HU_CE", this, null);
                mHideFan.Send();

                Notification mNF = new Notification("MJ_SW_CP", this, null);
                mNF.Send();
                return;
            }
            // A single definite choice is sent with card 0, and MJ_HU_CE follows.
            mMahJongModule.SendUserOperate((SolnoVia.TMahJongASK)param1, 0);

            Notification mHide = new Notification("MJ_HU_CE", this, null);
            mHide.Send();
        }
    }
}
