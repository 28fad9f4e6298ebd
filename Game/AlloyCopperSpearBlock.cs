/*
 * Defines a spear block that reuses all SpearBlock behavior, fixing its constructor arguments.
 */
using GameEntitySystem;
using TemplatesDatabase;
using Game;
using System.Runtime.CompilerServices;

namespace Game
{
public class AlloyCopperSpearBlock : SpearBlock
{
    
	public AlloyCopperSpearBlock() : base(47,77)
	{
	}
}
}
