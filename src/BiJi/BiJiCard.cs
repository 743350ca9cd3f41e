/*
 * Wraps a raw card code, splitting it through the scene's static mask helpers into color and value
 * and deriving a 1 to 4 suit number from the color; Copy overwrites every property with another
 * card's.
 */
using UnityEngine;
namespace BiJi
{
	public class BiJiCard
	{
		public BiJiCard ()
		{
		}

		public BiJiCard (uint rhs)
		{
			card = rhs;
			this.color = BiJiGameBaseScene.GetCardColor (rhs);
			this.value = BiJiGameBaseScene.GetCardValue (rhs);
			SetFlowerIndex ();
			index = 999;
		}

		public void Copy (BiJiCard cardInof)
		{
			// A null source leaves this card unchanged.
			if (cardInof == null) {
				return;
			}
			color = cardInof.color;
			value = cardInof.value;
			card = cardInof.card;
			wik = cardInof.wik;
			index = cardInof.index;
			row = cardInof.row;
			column = cardInof.column;
			flower_index = cardInof.flower_index;
		}

		public bool isValid ()
		{
			// Only the value part is tested; a card whose value is zero counts as invalid whatever
			// its color.
			return 0 != value;
		}

		public bool CardEqual (uint card)
		{
			if (this.card == card) {
				return true;
			}
			return false;
		}

		private void SetFlowerIndex ()
		{ 
			// Colors 0, 16, 32 and 48 map to 1 through 4; any other color, such as 64, leaves
			// flower_index at its default 0.
			switch (color) {
			case 0:
				{
					flower_index = 1;
					break;
				}
			case 16:
				{
					flower_index = 2;
					break;
				}
			case 32:
				{
					flower_index = 3;
					break;
				}
			case 48:
				{
					flower_index = 4;
					break;
				}
			}
		}

		public uint color { get; set; }

		public uint value{ get; set; }

		public uint card { get; set; }

		public uint wik { get; set; }

		public uint index { get; set; }

		public uint row { get; set; }

		public uint column { get; set; }

		public uint flower_index { get; set; }
	}
}
