/*
 * Derives a HammerBlock whose parameterless constructor always passes the same two constant values
 * to the base constructor.
 */
using Engine;
using Engine.Graphics;
using GameEntitySystem;

namespace Game
{
    public class SteelHammerBlock : HammerBlock
    {
        public SteelHammerBlock() : base(47, 65) { }
        
    }
}
