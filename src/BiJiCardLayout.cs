/*
 * Holds a card group's layout settings: X and Y collocation modes, a horizontal flag and two card
 * size values.
 */
using UnityEngine;
using SolnoVia;

public class BiJiCardLayout
{
    public BiJienXCollocateMode mXCollocateMode;
    public BiJienYCollocateMode mYCollocateMode;
    public bool mbHorizontal;
    public float mCardWeight;
    public float mCardHeight;

}
