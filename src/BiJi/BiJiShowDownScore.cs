/*
 * Score row with two labels; RefreshScore writes an event name and a count.
 */
using UnityEngine;

namespace BiJi
{
    public class BiJiShowDownScore : MonoBehaviour
    {
        public UILabel mName;

        public UILabel mScore;

        public void RefreshScore(BiJiShowDownEvent Data, uint Count)
        {
            mName.text = Data.name;
            mScore.text = Count.ToString();
        }
    }
}
