/*
 * Shows one player's settlement row: ShowDownCardInfo writes the round score, colours it, and puts
 * each settled card into its UI panel.
 */
using System.Collections.Generic;
using BiJi;
using SolnoVia;
using UnityEngine;

public class BiJiShowDownHandCard : MonoBehaviour
{
    /// <summary>
    /// 手牌
    /// </summary>
    public List<BiJiCardUIPanel> mList_cards;

    /// <summary>
    /// 单个玩家的分数
    /// </summary>
    public UILabel mLabel_score;
    //玩家赢时候字体颜色
    private Color mWinColor = new Color(1f, 0.29411766f, 0.09019608f);
    //玩家输时候字体颜色
    private Color mLoseColor = new Color(0.13333334f, 0.7882353f, 0.43529412f);

    public void ShowDownCardInfo(MsgCCCardData data)
    {
        mLabel_score.text = data.single_score.ToString();
        SetLabelColor(data.single_score, mLabel_score);

        // Panels are matched to cards by position, so mList_cards needs at least as many entries
        // as card_info; null slots are skipped.
        for (int i = 0; i < data.card_info.Count; i++)
        {
            BiJiCard tempCard = new BiJiCard(data.card_info[i].card);

            BiJiCardUIPanel mCardPanel = mList_cards[i];

            if (null == mCardPanel)
            {
                continue;
            }

            mCardPanel.SetCardInfo(tempCard);

            mCardPanel.SetCardAlpha(true);
        }
    }

    private void SetLabelColor(int score, UILabel label)
    {
        // Only positive scores use the win colour; zero and negative scores use the lose colour.
        if (score > 0)
        {
            label.color = mWinColor;
        }
        else
        {
            label.color = mLoseColor;
        }
    }
}
