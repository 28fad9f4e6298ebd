/*
 * Declares a machete block type whose only code passes the fixed arguments 47 and 65 to the
 * MacheteBlock constructor.
 */
using Engine;
using GameEntitySystem;
using TemplatesDatabase;

namespace Game
{
    public class SteelMacheteBlock: MacheteBlock
    {
        public SteelMacheteBlock(): base(47, 65)
        {
            
        }
    }
}
