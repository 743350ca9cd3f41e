/*
 * Displays one player's hand from a single game log in the detail screen. It shows the player's
 * name, the cards laid out in groups of three, and either a give-up marker or the names of the
 * happy card types the player scored. StrName must be set before ResetPeopleDetailCell, because
 * the name label is written from it first. SetHappyTypeInfo turns the bit flags in happy_card_type
 * into names from the BiJi config.
 */
using System.Collections.Generic;
using UnityEngine;
using BiJi;
using SolnoVia;

public class BiJiRoomPeopleDetailCellGUI : MonoBehaviour
{
    public UILabel mPlayName;
    public UILabel mHappyCardType;

    public UISprite mSpriteQiPai;

    private List<MsgCCCardData> listcards = new List<MsgCCCardData>();

    private string mStrName = string.Empty;

    /// <summary>
    /// Card slots are indexed group * 3 + position, so group 1, card 2 lands in slot 5; each group
    /// needs three slots.
    /// </summary>
    public List<BiJiCardUIPanel> mList_cards;

    public string StrName
    {
        get{ return mStrName;}
        set{ mStrName = value;}
    }
    public void ResetPeopleDetailCell(MsgCCPlayerCardLog cardlog)
    {
        mPlayName.text = StrName;

        //将响应的卡牌放入cards
        for (int i = 0;i < cardlog.card_data.Count; i++)
        {
            for(int j = 0;j<cardlog.card_data[i].card_info.Count;j++)
            {
                BiJiCard mCard = new BiJiCard(cardlog.card_data[i].card_info[j].card);
                BiJiCardUIPanel card = mList_cards[i * 3 + j];
                if (null == card)
                {
                    continue;
                }
                //显示位置
                card.SetCardInfo(mCard);
            } 
        }
        
        //显示
        if (cardlog.giveup_card)
        {
            mSpriteQiPai.alpha = 1f;
        }
        else
        {
            SetHappyTypeInfo( cardlog.happy_card_type); 
        }
    }

    /// <summary>
    /// Each set bit appends its configured name and a space, in ascending bit order. For example, 5
    /// (bits 1 and 4) appends the Double_In_Sequence name, then the Mixed_In_Sequence name. Text is
    /// added to whatever the label already holds, and a bit with no config entry adds nothing.
    /// </summary>
    private void SetHappyTypeInfo( uint cardtype)
    {
        BiJiShowDownEvent data = new BiJiShowDownEvent();
        if ((cardtype&1u) > 0)
        {
            data = BiJiConfig.Instance.GetBiJiShowDownEventData((uint)EnumBiJiShowDownEvent.EnumBiJiShowDownEvent_Double_In_Sequence);
            if (data != null)
            {
                mHappyCardType.text += data.name + " ";
            }
        }
        if ((cardtype&2u) > 0)
        {
            data = BiJiConfig.Instance.GetBiJiShowDownEventData((uint)EnumBiJiShowDownEvent.EnumBiJiShowDownEvent_SundryCard);
            if (data != null)
            {
                mHappyCardType.text += data.name + " ";
            }
        }
        if ((cardtype&4u) > 0)
        {
            data = BiJiConfig.Instance.GetBiJiShowDownEventData((uint)EnumBiJiShowDownEvent.EnumBiJiShowDownEvent_Mixed_In_Sequence);
            if (data != null)
            {
                mHappyCardType.text += data.name + " ";
            }
        }
        if ((cardtype&8u) > 0)
        {
            data = BiJiConfig.Instance.GetBiJiShowDownEventData((uint)EnumBiJiShowDownEvent.EnumBiJiShowDownEvent_Double_Striphe);
            if (data != null)
            {
                mHappyCardType.text += data.name + " ";
            }
        }
        if ((cardtype&16u) > 0)
        {
            data = BiJiConfig.Instance.GetBiJiShowDownEventData((uint)EnumBiJiShowDownEvent.EnumBiJiShowDownEvent_GAO_Fu_Shuai);
            if (data != null)
            {
                mHappyCardType.text += data.name + " ";
            }
        }
        
        if ((cardtype&32u) > 0)
        {
            data = BiJiConfig.Instance.GetBiJiShowDownEventData((uint)EnumBiJiShowDownEvent.EnumBiJiShowDownEvent_XIAO_Fu_Shuai);
            if (data != null)
            {
                mHappyCardType.text += data.name + " ";
            }
        }
        
        if ((cardtype&64u) > 0)
        {
            data = BiJiConfig.Instance.GetBiJiShowDownEventData((uint)EnumBiJiShowDownEvent.EnumBiJiShowDownEvent_ZHIZUN_QING_LONG);
            if (data != null)
            {
                mHappyCardType.text += data.name + " ";
            }
        }

        if ((cardtype&128u) > 0)
        {
            data = BiJiConfig.Instance.GetBiJiShowDownEventData((uint)EnumBiJiShowDownEvent.EnumBiJiShowDownEvent_QIAN_GUI);
            if (data != null)
            {
                mHappyCardType.text += data.name + " ";
            }
        }
        
        if ((cardtype&256u) > 0)
        {
            data = BiJiConfig.Instance.GetBiJiShowDownEventData((uint)EnumBiJiShowDownEvent.EnumBiJiShowDownEvent_TIANGANG);
            if (data != null)
            {
                mHappyCardType.text += data.name + " ";
            }
        }
        
        if ((cardtype&512u) > 0)
        {
            data = BiJiConfig.Instance.GetBiJiShowDownEventData((uint)EnumBiJiShowDownEvent.EnumBiJiShowDownEvent_HUANGANG);
            if (data != null)
            {
                mHappyCardType.text += data.name + " ";
            }
        }

        if ((cardtype&1024u) > 0)
        {
            data = BiJiConfig.Instance.GetBiJiShowDownEventData((uint)EnumBiJiShowDownEvent.EnumBiJiShowDownEvent_SANTONGHUASHUN);
            if (data != null)
            {
                mHappyCardType.text += data.name + " ";
            }
        }
        
        if ((cardtype&2048u) > 0)
        {
            data = BiJiConfig.Instance.GetBiJiShowDownEventData((uint)EnumBiJiShowDownEvent.EnumBiJiShowDownEvent_TONGHUAQIANGGUI);
            if (data != null)
            {
                mHappyCardType.text += data.name + " ";
            }
        }

        if ((cardtype&4096u) > 0)
        {
            // Bit 4096 looks up config id 12 directly instead of going through an enum value.
            data = BiJiConfig.Instance.GetBiJiShowDownEventData(12u);
            if (data != null)
            {
                mHappyCardType.text += data.name + " ";
            }
        }
    }
}
