/*
 * Shows one player's name, id and score; ResetGUI blanks all three labels.
 */
using UnityEngine;

public class HallPeopleList : MonoBehaviour
{
    public UILabel mLabelName;
    public UILabel mLableId;
    public UILabel mLabelScore;
    public void RefreshGUI(string Name,string ID,int Score)
    {
        mLabelName.text = Name;
        mLableId.text=string.Format(MessageConfig.Instance.GetString(197),ID);
        // Only positive scores go through format string 68; zero and negative scores are shown
        // raw, so -5 appears as "-5".
        if (Score>0)
        {
            mLabelScore.text =string.Format(MessageConfig.Instance.GetString(68),Score);
        }
        else
        {
            mLabelScore.text = Score.ToString();
        }
    }
    public void ResetGUI()
    {
        mLabelName.text=string.Empty;
        mLableId.text = string.Empty;
        mLabelScore.text = string.Empty;
    }

}
