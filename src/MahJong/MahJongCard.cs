/*
 * Wraps one packed tile value; CardEqual compares the whole value, so suit and point must both
 * match.
 */
namespace MahJong
{
    /// <summary>
    /// 一张麻将牌：card = 花色|点数（MahJongGlobal.MaskColor / MaskValue）
    /// </summary>
    public class MahJongCard
    {
        public uint card;

        public MahJongCard(uint card)
        {
            this.card = card;
        }

        public bool CardEqual(uint card)
        {
            return this.card == card;
        }
    }
}
