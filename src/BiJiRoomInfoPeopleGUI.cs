/*
 * Shows one player's happy score and game score in a history row, with a plus sign before positive
 * values; the type and showscore arguments are not displayed.
 */
using UnityEngine;

public class BiJiRoomInfoPeopleGUI : MonoBehaviour
{
    public UILabel mShowScore;

    public UILabel mHappySocre;

    public void RefreshScore(uint type, int score, int happyscore, int showscore)
    {
        // Only values above zero get the plus sign: 3 shows as +3, while 0 and -2 show unchanged.
        if (happyscore > 0)
        {
            mHappySocre.text = "喜分:+" + happyscore.ToString();
        }
        else
        {
            mHappySocre.text = "喜分:" + happyscore.ToString();
        }

         if (score > 0)
         {
             mShowScore.text = "局分:+" + score.ToString();
         }
         else
         {
             mShowScore.text = "局分:" + score.ToString();
         }
    }
}
