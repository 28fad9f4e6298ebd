/*
 * Declares a pickaxe block that only passes fixed constructor values to PickaxeBlock.
 */
using Engine;
using Engine.Graphics;

namespace Game
{
	public class SteelPickaxeBlock : PickaxeBlock
	{
		public SteelPickaxeBlock() : base(47, 65)
		{
		}
	}
}
