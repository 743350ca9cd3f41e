/*
 * An empty player class with only a parameterless constructor and no state.
 */
using SolnoVia;
namespace BiJi
{
	public class BiJiBasePlayer
	{
		public BiJiBasePlayer ()
		{
			
		}

	}
}
