/*
 * Bobs each card in mHandCardList up and back in a staggered wave, repeating every 1.8 seconds
 * while the object lives. Each card starts 0.15 s after the one before it.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class testDrag : MonoBehaviour
{
    public List<GameObject> mHandCardList;
    private void Start()
    {
        TestMove();
    }
    void Update ()
    {

    }
    private void TestMove()
    {

        StartCoroutine(DoMoveIE());

    }

    private IEnumerator DoMoveIE()
    {
        while (true)
        {
            for (int i = 0; i < mHandCardList.Count; i++)
            {
                GameObject HandCard = mHandCardList[i];

                if (null == HandCard)
                {
                    // Null entries are skipped but keep their slot, so later cards keep their
                    // delay.
                    continue;
                }
                Sequence mSequence = DOTween.Sequence();

                // Moves to local y 20, an absolute target, then yoyos back within 0.3 s; with 8
                // cards, the last starts at 1.05 s and lands at 1.35 s, before the 1.8 s wait
                // ends.
                mSequence.Append(HandCard.transform.DOLocalMoveY(20, 0.15f).SetDelay(i * 0.15f).SetLoops(2, LoopType.Yoyo));
            }

            yield return new WaitForSeconds(1.8f);
        }


    }


}
