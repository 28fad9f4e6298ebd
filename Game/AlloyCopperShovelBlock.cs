/*
 * Declares a ShovelBlock subclass whose only own code is a constructor passing two fixed values to
 * the base.
 */
namespace Game
{
    // 合金铜铲
    public class AlloyCopperShovelBlock : ShovelBlock
    {
        public AlloyCopperShovelBlock() : base(47, 77)
        {
        }
    }
}
