/*
 * Defines a rake block subtype whose only behavior is passing two fixed constructor values to
 * RakeBlock.
 */
namespace Game
{
    public class AlloyCopperRakeBlock : RakeBlock
    {
        public AlloyCopperRakeBlock() : base(47, 77)
        {
        }
    }
}
