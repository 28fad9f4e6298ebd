/*
 * Defines a shovel block whose constructor only passes two fixed values, 47 and 65, to
 * ShovelBlock.
 */
using Engine;

namespace Game
{
    public class SteelShovelBlock : ShovelBlock
    {
        public SteelShovelBlock()
            : base(47, 65)
        {
        }
    }
}
