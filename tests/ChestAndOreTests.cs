/*
 * Checks two kinds of content through the shared test World: chests that, when dug, give back
 * either themselves or one to several rounds of loot, and ore behaviours that seed clusters into
 * freshly generated chunks. The Chests table drives the dig tests, and the Ores table, each ore
 * value with its lowest height, drives the terrain tests. Every terrain loop walks all 16×16×256
 * cells of a chunk with one index i, taking x = i / 4096, y = i % 256 and z = i / 256 % 16; for
 * example, i = 4353 gives x 1, y 1, z 1.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	public class ChestAndOreTests
	{
		/// <summary>
		/// Each chest: its sure item, the others it may give, and how many rounds it runs at most.
		/// </summary>
		private static readonly (int Chest, int Sure, int[] Others, int MaxRounds)[] Chests =
		{
			(786, 990, new[] { 989, 988, 987, 986 }, 3),
			(785, 16, new[] { 41, 39, 101, 112, 148, 100 }, 3),
			(779, 899, new[] { 898, 897, 896, 895, 894, 875 }, 1),
			(778, 893, new[] { 892, 891, 890, 889, 888, 874 }, 1),
		};

		/// <summary>
		/// Each ore value with the lowest y at which it may appear; the generation tests accept an
		/// ore cell only at or above that height.
		/// </summary>
		private static readonly (int Ore, int MinHeight)[] Ores = { (699, 128), (698, 143), (697, 144) };

		[Fact]
		public void BrokenChestsGiveThemselvesOrRoundsOfTheirLoot()
		{
			World world = WorldTests.NewWorld();
			// Sets the shared Block.Random to a generator built from seed 5, so the 300 digs per
			// chest give the same sequence on every run.
			Block.Random = new Random(5);
			foreach (var chest in Chests)
			{
				HashSet<int> rounds = new HashSet<int>();
				HashSet<int> seen = new HashSet<int>();
				for (int i = 0; i < 300; i++)
				{
					List<int> drops = world.Dig(chest.Chest, 0).Select(d => d.Value).ToList();
					seen.UnionWith(drops);
					// A dig that returns only the chest's own value is the other allowed outcome,
					// and it has no rounds to check.
					if (drops.SequenceEqual(new[] { chest.Chest }))
					{
						continue;
					}
					// Every round starts with the sure item, followed by some of the others in order.
					Assert.Equal(chest.Sure, drops[0]);
					List<int> round = new List<int>();
					// Skipping the leading sure item and appending one more closes the last round
					// too: drops 990, 989, 987, 990, 986 become 989, 987, 990, 986, 990, which
					// checks the rounds [989, 987] and [986].
					foreach (int drop in drops.Skip(1).Append(chest.Sure))
					{
						if (drop == chest.Sure)
						{
							// Filtering Others by the round gives the round's items in table
							// order, once each, so equality means the round holds only Others,
							// with no repeats, in their listed order.
							Assert.Equal(chest.Others.Where(round.Contains), round);
							round.Clear();
						}
						else
						{
							round.Add(drop);
						}
					}
					// The number of sure items is the number of rounds in this dig.
					rounds.Add(drops.Count(d => d == chest.Sure));
				}
				// Over the 300 seeded digs, every round count from 1 to MaxRounds must occur and
				// no other, so chest 786 must show 1, 2 and 3, and chest 779 only 1.
				Assert.Equal(Enumerable.Range(1, chest.MaxRounds), rounds.OrderBy(r => r));
				// The values seen must be exactly the chest, its sure item and all its others, so
				// every possible item turns up at least once.
				Assert.Equal(chest.Others.Append(chest.Sure).Append(chest.Chest).OrderBy(v => v), seen.OrderBy(v => v));
			}
		}

		[Fact]
		public void ChestsGiveNothingBelowTheirRequiredToolLevel()
		{
			World world = WorldTests.NewWorld();
			foreach (var chest in Chests)
			{
				// Setting the requirement to 2 makes tool level 1 one short, so the pair checks
				// the exact boundary: one level below gives an empty list, and the exact level
				// gives drops.
				BlocksManager.Blocks[chest.Chest].RequiredToolLevel = 2;
				Assert.Empty(world.Dig(chest.Chest, 1));
				Assert.NotEmpty(world.Dig(chest.Chest, 2));
			}
		}

		[Fact]
		public void NewChunksGetOreClustersInTheGroundFromEachOresHeight()
		{
			World world = WorldTests.NewWorld();
			TerrainChunk chunk = world.CreateChunk(4, 4);
			int[] counts = new int[1024];
			for (int i = 0; i < 16 * 16 * 256; i++)
			{
				int y = i % 256;
				int value = chunk.GetCellValue(i / 4096, y, i / 256 % 16);
				counts[value]++;
				// The counts array is indexed by cell value, so every value here must stay below
				// 1024.
				Assert.True(y < World.GroundHeight ? value == 3 || Ores.Any(o => o.Ore == value && y >= o.MinHeight) : value == 0, $"{value} at {y}");
			}
			// Every ore must appear in this one chunk, which needs World.GroundHeight above 144
			// for ore 697.
			Assert.All(Ores, o => Assert.True(counts[o.Ore] > 0));
		}

		[Fact]
		public void OreReplacesOnlyBlock3AndLeavesLoadedChunksAlone()
		{
			World world = WorldTests.NewWorld();
			List<SubsystemBlockBehavior> oreBehaviors = Ores.SelectMany(o => world.GetBlockBehaviors(o.Ore)).ToList();
			// The three ore values bring three behaviours in total, and each one gets the same two
			// chunks below.
			Assert.Equal(3, oreBehaviors.Count);
			// The loaded chunk is all 3, which ore could otherwise replace, so any change to it
			// means IsLoaded was not respected.
			TerrainChunk loaded = new TerrainChunk(0, 0) { IsLoaded = true };
			TerrainChunk fresh = new TerrainChunk(0, 0);
			for (int i = 0; i < 16 * 16 * 256; i++)
			{
				int y = i % 256;
				loaded.SetCellValue(i / 4096, y, i / 256 % 16, 3);
				// A band of value 1 for y 180 to 199 inside the 3s shows whether ore overwrites
				// anything other than 3.
				fresh.SetCellValue(i / 4096, y, i / 256 % 16, y >= 180 && y < 200 ? 1 : 3);
			}
			foreach (SubsystemBlockBehavior behavior in oreBehaviors)
			{
				behavior.OnChunkInitialized(loaded);
				behavior.OnChunkInitialized(fresh);
			}
			int ores = 0;
			for (int i = 0; i < 16 * 16 * 256; i++)
			{
				int y = i % 256;
				Assert.Equal(3, loaded.GetCellValue(i / 4096, y, i / 256 % 16));
				int value = fresh.GetCellValue(i / 4096, y, i / 256 % 16);
				if (y >= 180 && y < 200)
				{
					Assert.Equal(1, value);
				}
				else if (value != 3)
				{
					Assert.Contains(Ores, o => o.Ore == value && y >= o.MinHeight);
					ores++;
				}
			}
			Assert.True(ores > 0);
		}

		[Fact]
		public void EachChunkPlacesItsOwnClustersAndItsNeighbourContinuesThemAcrossTheBorder()
		{
			World world = WorldTests.NewWorld();
			TerrainChunk[] chunks = { new TerrainChunk(0, 0), new TerrainChunk(1, 0) };
			foreach (TerrainChunk chunk in chunks)
			{
				for (int i = 0; i < 16 * 16 * 256; i++)
				{
					chunk.SetCellValue(i / 4096, i % 256, i / 256 % 16, 3);
				}
				Ores.SelectMany(o => world.GetBlockBehaviors(o.Ore)).ToList().ForEach(b => b.OnChunkInitialized(chunk));
			}
			bool IsOre(int c, int x, int y, int z) => z >= 0 && z < 16 && chunks[c].GetCellValue(x, y, z) != 3;
			// Some cell differs between the two chunks, so placement depends on the chunk's
			// position and is not repeated identically.
			Assert.Contains(Enumerable.Range(0, 16 * 16 * 256), i => IsOre(0, i / 4096, i % 256, i / 256 % 16) != IsOre(1, i / 4096, i % 256, i / 256 % 16));
			// An ore cell on chunk 0's last column touches one on chunk 1's first: a cluster crosses whole.
			Assert.Contains(Enumerable.Range(16, 254 * 16), i => IsOre(0, 15, i / 16, i % 16) && Enumerable.Range(0, 9).Any(d => IsOre(1, 0, i / 16 + d / 3 - 1, i % 16 + d % 3 - 1)));
		}
	}
}
