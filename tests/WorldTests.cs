/*
 * Builds the shared test World from the assembly holding MissileBlock and checks that loading
 * registers every Block subclass in BlocksManager.Blocks. NewWorld is the entry point all test
 * classes use, defaulting to Survival, the default season cycle and StartingPositionMode.First.
 */
using System.Linq;
using GaldaVik;
using Xunit;

// The World and the blocks' registry are shared by all tests, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class WorldTests
	{
		public static World NewWorld(GameMode gameMode = GameMode.Survival, int? seasonCycle = null, StartingPositionMode startingPositionMode = StartingPositionMode.First)
		{
			return new World(typeof(MissileBlock).Assembly, gameMode, seasonCycle, startingPositionMode);
		}

		[Fact]
		public void EveryBlockClassIsRegisteredAtItsIndexAndInitialized()
		{
			World world = NewWorld();
			var blockTypes = typeof(MissileBlock).Assembly.GetTypes().Where(t => typeof(Block).IsAssignableFrom(t)).ToList();
			// Counts every type in the assembly assignable to Block, so adding or removing a block
			// class changes this number.
			Assert.Equal(80, blockTypes.Count);
			foreach (var type in blockTypes)
			{
				Block block = Assert.Single(BlocksManager.Blocks, b => b != null && b.GetType() == type);
				Assert.Same(block, BlocksManager.Blocks[block.BlockIndex]);
				var index = type.GetField("Index");
				// A class with a static Index field must sit exactly at that index, and one
				// without must take a slot at or after World.FirstFreeBlockIndex.
				Assert.True(index != null ? block.BlockIndex == (int)index.GetValue(null) : block.BlockIndex >= World.FirstFreeBlockIndex, type.Name);
			}
			// Tool blocks without an Index field fill 1000 to 1009, in order, ten in all.
			Assert.Equal(Enumerable.Range(1000, 10), BlocksManager.Blocks.Where(b => b is ToolBlock && b.GetType().GetField("Index") == null).Select(b => b.BlockIndex));
			MissileBlock missile = (MissileBlock)BlocksManager.Blocks[MissileBlock.Index];
			// These checks show initialization ran: the missile's hit and damping settings are
			// set, and variant 2's mesh has a single part named Missile.
			Assert.True(missile.DisintegratesOnHit);
			Assert.Equal(0.985f, missile.ProjectileDamping);
			Assert.Equal("Missile", Assert.Single(missile.m_missileBlockMeshes[2].MeshParts).Name);
		}
	}
}
