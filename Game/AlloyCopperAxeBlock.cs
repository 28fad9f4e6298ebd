/*
 * Declares an AxeBlock subclass whose only code passes two fixed values to the base constructor.
 */
using Engine;
using GameEntitySystem;
using TemplatesDatabase;
using Game;
using XmlUtilities;

namespace Game
{
    public class AlloyCopperAxeBlock : AxeBlock
    {
        public AlloyCopperAxeBlock() : base(47, 77)
        {
        }
    }
}
