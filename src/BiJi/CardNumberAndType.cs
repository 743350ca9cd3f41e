/*
 * Plain data holders for card analysis. CardNumber keeps a card's logic value, face value, count
 * and index, and Copy takes all four from another instance. CardType keeps a type code, a count
 * and a fixed 15-entry location array.
 */
using System;
using UnityEngine;
using SolnoVia;
using BiJi;

namespace BiJi
{
    public class CardNumber
    {
        public uint bCardLogicValue;//逻辑值
        public uint bCardValue;//牌的值
        public int bCardCount;//张数
        public int bCardLocation;//位置 Index
        public CardNumber() { }

        public void Copy(CardNumber data)
        {
            bCardLogicValue = data.bCardLogicValue;
            bCardValue = data.bCardValue;
            bCardCount = data.bCardCount;
            bCardLocation = data.bCardLocation;
        }
    }

    public class CardType
    {
        public ushort bCardType;//牌的类型
        public uint bCardCount;//张数
        public uint[] bCardLocation = new uint[15];//牌的位置
        public CardType() { }
    }
}
