/*
 * Declares a machete block that only passes two fixed values to MacheteBlock's constructor.
 */
using Game;
namespace Game{
	public class AlloyCopperMacheteBlock : MacheteBlock{
		public AlloyCopperMacheteBlock() : base(47,77){}
	}
}
