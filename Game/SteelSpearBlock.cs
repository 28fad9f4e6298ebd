/*
 * Defines a spear block that inherits all behavior from SpearBlock, supplying only two fixed
 * constructor values.
 */
using TemplatesDatabase;
using GameEntitySystem;

namespace Game
{
    public class SteelSpearBlock : SpearBlock
    {
        public SteelSpearBlock() : base(47, 65) { }
    }
}
