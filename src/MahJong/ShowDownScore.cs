/*
 * Draws one score entry on a settlement row using a name label and a score label. One overload
 * works out the value from a config event and an occurrence count. The other writes given text in
 * a given colour.
 */
using UnityEngine;
using SolnoVia;

namespace MahJong
{
    // 结算界面用户的分数模块
    public class ShowDownScore : MonoBehaviour
    {
        public UILabel mName;
        public UILabel mScore;

        public void RefreshScore(MahJongShowDownEvent Data, uint Count)
        {
            mName.text = Data.name + "  ";

            PrivateRoomModule mRoomModule = ModuleManager.Instance.GetModule<PrivateRoomModule>();
            if(mRoomModule == null)
            {
                // Without the module, only the name is written and the score label keeps its old
                // text.
                return;
            }

            // The score for the current EnumGameKindTab comes from scoreDict. With no table or no
            // matching key, the event's number is used instead.
            int index = (int)mRoomModule.EnumGameKindTab;
            int score = 0;
            if (Data.scoreDict == null)
            {
                score = Data.number;
            }
            else if (Data.scoreDict.ContainsKey(index))
            {
                score = Data.scoreDict[index];
            }
            else
            {
                score = Data.number;
            }

            MahJongGameScenes scenes = Game.Instance.CurScene as MahJongGameScenes;
            if(scenes == null)
            {
                return;
            }

            System.Text.StringBuilder m_StringBuilder = new System.Text.StringBuilder();
            m_StringBuilder.Append(Data.des);

            // A config count of 1 makes the score compound: score 2 with Count 3 gives 8. Any
            // other count multiplies, giving 6.
            m_StringBuilder.Append(Data.count == 1 ? Mathf.Pow(score, Count) : score * Count);

            mScore.text = m_StringBuilder.ToString();
        }

        /// <summary>
        /// 刷新积分界面
        /// </summary>
        /// <param name="labelName"></param>
        /// <param name="num"></param>
        /// <param name="color"></param>
        public void RefreshScore(string labelName, string num, Color color)
        {
            mName.text = labelName;
            mScore.text = num;
            mName.color = color;
            mScore.color = color;
        }
    }
}
