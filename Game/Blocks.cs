/*
 * Declares the game's tool, hammer, material, chest and ore block types, each of which hides its
 * base Index with its own constant, and three chunk behaviors that scatter ore into terrain. The
 * tool and hammer classes only pass fixed argument pairs to their base tool classes: four material
 * sets of six tools plus one hammer each. The chest types override GetDropValues. After a
 * tool-level check, each chest either falls back to the base drops or rolls rounds of loot, with
 * one guaranteed item per round and an independent 22% chance for each other item. The three ore
 * behaviors share one generation routine, copied into each class. It builds 16 brush shapes from a
 * fixed seed, then paints clusters from this chunk and its eight neighbours into the chunk. The
 * copies differ only in the ore Index and the minimum height.
 */
using Engine;
using System;
using System.Collections.Generic;
using TemplatesDatabase;

namespace Game
{
	/// <summary>
	/// 工具类（方块）
	/// </summary>
	/// 冰耙
	public class BingpaBlock : RakeBlock
	{
		/// <summary>
		/// The tool and hammer Index values run from 899 down to 872. The ice and dark-rock chests
		/// drop these by their Index constants.
		/// </summary>
		public new const int Index = 899;

		/// <summary>
		/// Every Bing tool and the BINGCHUI hammer pass this same (17, 65) pair to their base
		/// class. The Heiyan set uses (17, 124), the Xue set (20, 66) and the Youhun set (20, 172).
		/// </summary>
		public BingpaBlock() : base(17, 65)
		{
		}
	}
	/// 冰铲
	public class BingchanlBlock : ShovelBlock
	{
		public new const int Index = 898;

		public BingchanlBlock() : base(17, 65)
		{
		}
	}
	/// 冰刀
	public class BingdaoBlock : MacheteBlock
	{
		public new const int Index = 897;

		public BingdaoBlock() : base(17, 65)
		{
		}
	}
	/// 冰斧
	public class BingfuBlock : AxeBlock
	{
		public new const int Index = 896;

		public BingfuBlock() : base(17, 65)
		{
		}
	}
	/// 冰镐
	public class BinggaoBlock : PickaxeBlock
	{
		public new const int Index = 895;

		public BinggaoBlock() : base(17, 65)
		{
		}
	}
	/// 冰矛
	public class BingmaoBlock : SpearBlock
	{
		public new const int Index = 894;

		public BingmaoBlock() : base(17, 65)
		{
		}
	}
	/// 黑岩耙
	public class HeiyanpaBlock : RakeBlock
	{
		public new const int Index = 893;

		/// <summary>
		/// The Heiyan set keeps the Bing set's first argument, 17, and changes only the second, to
		/// 124.
		/// </summary>
		public HeiyanpaBlock() : base(17, 124)
		{
		}
	}
	/// 黑岩铲
	public class HeiyanchanlBlock : ShovelBlock
	{
		public new const int Index = 892;

		public HeiyanchanlBlock() : base(17, 124)
		{
		}
	}
	/// 黑岩刀
	public class HeiyandaoBlock : MacheteBlock
	{
		public new const int Index = 891;

		public HeiyandaoBlock() : base(17, 124)
		{
		}
	}
	/// 黑岩斧
	public class HeiyanfuBlock : AxeBlock
	{
		public new const int Index = 890;

		public HeiyanfuBlock() : base(17, 124)
		{
		}
	}
	/// 黑岩镐
	public class HeiyangaoBlock : PickaxeBlock
	{
		public new const int Index = 889;

		public HeiyangaoBlock() : base(17, 124)
		{
		}
	}
	/// 黑岩矛
	public class HeiyanmaoBlock : SpearBlock
	{
		public new const int Index = 888;

		public HeiyanmaoBlock() : base(17, 124)
		{
		}
	}
	/// 血耙
	public class XuepaBlock : RakeBlock
	{
		public new const int Index = 887;

		/// <summary>
		/// The Xue set changes both arguments, to (20, 66), and applies them to all six Xue tools
		/// and XUECHUI.
		/// </summary>
		public XuepaBlock() : base(20, 66)
		{
		}
	}
	/// 血铲
	public class XuechanlBlock : ShovelBlock
	{
		public new const int Index = 886;

		public XuechanlBlock() : base(20, 66)
		{
		}
	}
	/// 血刀
	public class XuedaoBlock : MacheteBlock
	{
		public new const int Index = 885;

		public XuedaoBlock() : base(20, 66)
		{
		}
	}
	/// 血斧
	public class XuefuBlock : AxeBlock
	{
		public new const int Index = 884;

		public XuefuBlock() : base(20, 66)
		{
		}
	}
	/// 血镐
	public class XuegaoBlock : PickaxeBlock
	{
		public new const int Index = 883;

		public XuegaoBlock() : base(20, 66)
		{
		}
	}
	/// 血矛
	public class XuemaoBlock : SpearBlock
	{
		public new const int Index = 882;

		public XuemaoBlock() : base(20, 66)
		{
		}
	}
	/// 幽魂耙
	public class YouhunpaBlock : RakeBlock
	{
		public new const int Index = 881;

		/// <summary>
		/// The Youhun set shares the first argument, 20, with the Xue set and differs only in the
		/// second, 172.
		/// </summary>
		public YouhunpaBlock() : base(20, 172)
		{
		}
	}
	/// 幽魂铲
	public class YouhunchanlBlock : ShovelBlock
	{
		public new const int Index = 880;

		public YouhunchanlBlock() : base(20, 172)
		{
		}
	}
	/// 幽魂刀
	public class YouhundaoBlock : MacheteBlock
	{
		public new const int Index = 879;

		public YouhundaoBlock() : base(20, 172)
		{
		}
	}
	/// 幽魂斧
	public class YouhunfuBlock : AxeBlock
	{
		public new const int Index = 878;

		public YouhunfuBlock() : base(20, 172)
		{
		}
	}
	/// 幽魂镐
	public class YouhungaoBlock : PickaxeBlock
	{
		public new const int Index = 877;

		public YouhungaoBlock() : base(20, 172)
		{
		}
	}
	/// 幽魂矛
	public class YouhunmaoBlock : SpearBlock
	{
		public new const int Index = 876;

		public YouhunmaoBlock() : base(20, 172)
		{
		}
	}
	/// 冰之锤
	public class BINGCHUI : HammerBlock
	{
		public new const int Index = 875;

		/// <summary>
		/// Each of the four hammers, 875 to 872, reuses its material set's pair, so BINGCHUI
		/// matches the Bing tools.
		/// </summary>
		public BINGCHUI() : base(17, 65)
		{
		}
	}
	/// 黑岩之锤
	public class HEIYANCHUI : HammerBlock
	{
		public new const int Index = 874;

		public HEIYANCHUI() : base(17, 124)
		{
		}
	}
	/// 血之锤
	public class XUECHUI : HammerBlock
	{
		public new const int Index = 873;

		public XUECHUI() : base(20, 66)
		{
		}
	}
	/// 幽魂之锤
	public class YOUHUNCHUI : HammerBlock
	{
		public new const int Index = 872;

		public YOUHUNCHUI() : base(20, 172)
		{
		}
	}

	/// <summary>
	/// 道具类（方块）
	/// </summary>
	/// 暗能量
	public class AnnengliangBlock : FlatBlock
	{
		/// <summary>
		/// The material items occupy 799 down to 787 and add nothing to FlatBlock beyond their
		/// Index. All Index values in this file are distinct, so check them all before reusing a
		/// number.
		/// </summary>
		public new const int Index = 799;

		public AnnengliangBlock()
		{
		}
	}
	/// 暗金
	public class AnjinBlock : FlatBlock
	{
		public new const int Index = 798;

		public AnjinBlock()
		{
		}
	}
	/// 冰能量
	public class BingnengliangBlock : FlatBlock
	{
		public new const int Index = 797;

		public BingnengliangBlock()
		{
		}
	}
	/// 冰之精
	public class BingzhijinBlock : FlatBlock
	{
		public new const int Index = 796;

		public BingzhijinBlock()
		{
		}
	}
	/// 冰水晶
	public class BingshuijinBlock : FlatBlock
	{
		public new const int Index = 795;

		public BingshuijinBlock()
		{
		}
	}
	/// 黑岩水晶
	public class HeishuijinBlock : FlatBlock
	{
		public new const int Index = 794;

		public HeishuijinBlock()
		{
		}
	}
	/// 灵魂之体
	public class LinhunBlock : FlatBlock
	{
		public new const int Index = 793;

		public LinhunBlock()
		{
		}
	}
	/// 十头龙水晶
	public class ShitoushuijinBlock : FlatBlock
	{
		public new const int Index = 792;

		public ShitoushuijinBlock()
		{
		}
	}
	/// 树金
	public class ShujinBlock : FlatBlock
	{
		public new const int Index = 791;

		public ShujinBlock()
		{
		}
	}
	/// 水金
	public class ShuijinBlock : FlatBlock
	{
		public new const int Index = 790;

		public ShuijinBlock()
		{
		}
	}
	/// 血金
	public class XuejinBlock : FlatBlock
	{
		public new const int Index = 789;

		public XuejinBlock()
		{
		}
	}
	/// 血水晶
	public class XueshuijinBlock : FlatBlock
	{
		public new const int Index = 788;

		public XueshuijinBlock()
		{
		}
	}
	/// 幽魂水晶
	public class YoushuijinBlock : FlatBlock
	{
		public new const int Index = 787;

		public YoushuijinBlock()
		{
		}
	}

	/// <summary>
	/// 道具类（方块）
	/// </summary>
	/// 水果的宝箱
	public class SHUIGUODBX : CubeBlock
	{
		public new const int Index = 786;
		/// <summary>
		/// Replaces the base drops. Nothing drops below RequiredToolLevel. In 22% of cases the base
		/// drops are used. Otherwise the chest yields one to three rounds of fruit.
		/// </summary>
		public override void GetDropValues(SubsystemTerrain subsystemTerrain, int oldValue, int newValue, int toolLevel, List<BlockDropValue> dropValues, out bool showDebris)
		{
			// The out parameter has to be assigned before the early return, so debris is shown
			// even when the tool is too weak and nothing drops.
			showDebris = true;
			if (toolLevel < RequiredToolLevel) {
				return;
			}
			// A roll under 0.22 hands the whole result to CubeBlock's drops, and the showDebris
			// that call sets replaces the true assigned above.
			if (Random.Float(0f, 1f) < 0.22f) {
				base.GetDropValues(subsystemTerrain, oldValue, newValue, toolLevel, dropValues, out showDebris);
			} else {
				// Each round always adds one PINGGUO and then rolls each of the other four fruits
				// on its own. With three rounds that is three PINGGUO and, on average, 3 × 4 ×
				// 0.22 = 2.64 further fruits.
				int rounds = Random.Int(1, 3);
				for (int i = 0; i < rounds; i++) {
					dropValues.Add(new BlockDropValue {
						Value = Terrain.MakeBlockValue(PINGGUO.Index),
						Count = 1
					});
					// The extra rolls are independent, so one round may add none or all four. Each
					// entry has Count 1, so repeats show up as separate list entries rather than
					// as a larger count.
					if (Random.Float(0f, 1f) < 0.22f) {
						dropValues.Add(new BlockDropValue {
							Value = Terrain.MakeBlockValue(XUELI.Index),
							Count = 1
						});
					}
					if (Random.Float(0f, 1f) < 0.22f) {
						dropValues.Add(new BlockDropValue {
							Value = Terrain.MakeBlockValue(NINGMENG.Index),
							Count = 1
						});
					}
					if (Random.Float(0f, 1f) < 0.22f) {
						dropValues.Add(new BlockDropValue {
							Value = Terrain.MakeBlockValue(YINGTAO.Index),
							Count = 1
						});
					}
					if (Random.Float(0f, 1f) < 0.22f) {
						dropValues.Add(new BlockDropValue {
							Value = Terrain.MakeBlockValue(CHENGZI.Index),
							Count = 1
						});
					}
				}
			}
		}
	}
	/// 矿物宝箱
	public class KUANGWUBAOXIANG : CubeBlock
	{
		public new const int Index = 785;
		/// <summary>
		/// Same flow as SHUIGUODBX, but the loot is given as raw block values instead of Index
		/// constants.
		/// </summary>
		public override void GetDropValues(SubsystemTerrain subsystemTerrain, int oldValue, int newValue, int toolLevel, List<BlockDropValue> dropValues, out bool showDebris)
		{
			showDebris = true;
			if (toolLevel < RequiredToolLevel) {
				return;
			}
			if (Random.Float(0f, 1f) < 0.22f) {
				base.GetDropValues(subsystemTerrain, oldValue, newValue, toolLevel, dropValues, out showDebris);
			} else {
				// Each round adds a value-16 entry and then rolls six other values at 22% each,
				// about 6 × 0.22 = 1.32 extras per round on average.
				int rounds = Random.Int(1, 3);
				for (int i = 0; i < rounds; i++) {
					dropValues.Add(new BlockDropValue {
						Value = Terrain.MakeBlockValue(16),
						Count = 1
					});
					// These numbers go straight to MakeBlockValue, so editing one changes which
					// block drops; no class constant links them to a type here.
					if (Random.Float(0f, 1f) < 0.22f) {
						dropValues.Add(new BlockDropValue {
							Value = Terrain.MakeBlockValue(41),
							Count = 1
						});
					}
					if (Random.Float(0f, 1f) < 0.22f) {
						dropValues.Add(new BlockDropValue {
							Value = Terrain.MakeBlockValue(39),
							Count = 1
						});
					}
					if (Random.Float(0f, 1f) < 0.22f) {
						dropValues.Add(new BlockDropValue {
							Value = Terrain.MakeBlockValue(101),
							Count = 1
						});
					}
					if (Random.Float(0f, 1f) < 0.22f) {
						dropValues.Add(new BlockDropValue {
							Value = Terrain.MakeBlockValue(112),
							Count = 1
						});
					}
					if (Random.Float(0f, 1f) < 0.22f) {
						dropValues.Add(new BlockDropValue {
							Value = Terrain.MakeBlockValue(148),
							Count = 1
						});
					}
					if (Random.Float(0f, 1f) < 0.22f) {
						dropValues.Add(new BlockDropValue {
							Value = Terrain.MakeBlockValue(100),
							Count = 1
						});
					}
				}
			}
		}
	}
	/// 冰之宝箱
	public class BINGBAOXIANG : CubeBlock
	{
		/// <summary>
		/// The two tool chests take 779 and 778, below HONGBAO's group (784 to 780) even though
		/// they are declared before it, so scan every value when choosing a new Index.
		/// </summary>
		public new const int Index = 779;
		public override void GetDropValues(SubsystemTerrain subsystemTerrain, int oldValue, int newValue, int toolLevel, List<BlockDropValue> dropValues, out bool showDebris)
		{
			showDebris = true;
			if (toolLevel < RequiredToolLevel) {
				return;
			}
			// The loot branch runs on rolls of 0.22 or more, 78% of the time.
			if (Random.Float(0f, 1f) < 0.22f) {
				base.GetDropValues(subsystemTerrain, oldValue, newValue, toolLevel, dropValues, out showDebris);
			} else {
				int rounds = Random.Int(1, 1);
				for (int i = 0; i < rounds; i++) {
					// In the loot branch a BingpaBlock always drops. The other five Bing tools and
					// BINGCHUI each get a 22% roll, so all seven drop together with probability
					// 0.22 to the sixth power, about 0.011%.
					dropValues.Add(new BlockDropValue {
						Value = Terrain.MakeBlockValue(BingpaBlock.Index),
						Count = 1
					});
					if (Random.Float(0f, 1f) < 0.22f) {
						dropValues.Add(new BlockDropValue {
							Value = Terrain.MakeBlockValue(BingchanlBlock.Index),
							Count = 1
						});
					}
					if (Random.Float(0f, 1f) < 0.22f) {
						dropValues.Add(new BlockDropValue {
							Value = Terrain.MakeBlockValue(BingdaoBlock.Index),
							Count = 1
						});
					}
					if (Random.Float(0f, 1f) < 0.22f) {
						dropValues.Add(new BlockDropValue {
							Value = Terrain.MakeBlockValue(BingfuBlock.Index),
							Count = 1
						});
					}
					if (Random.Float(0f, 1f) < 0.22f) {
						dropValues.Add(new BlockDropValue {
							Value = Terrain.MakeBlockValue(BinggaoBlock.Index),
							Count = 1
						});
					}
					if (Random.Float(0f, 1f) < 0.22f) {
						dropValues.Add(new BlockDropValue {
							Value = Terrain.MakeBlockValue(BingmaoBlock.Index),
							Count = 1
						});
					}
					if (Random.Float(0f, 1f) < 0.22f) {
						dropValues.Add(new BlockDropValue {
							Value = Terrain.MakeBlockValue(BINGCHUI.Index),
							Count = 1
						});
					}
				}
			}
		}
	}
	/// 黑岩宝箱
	public class HEIYANBAOXIANG : CubeBlock
	{
		public new const int Index = 778;
		/// <summary>
		/// Mirrors BINGBAOXIANG with the Heiyan tools and HEIYANCHUI in place of the Bing ones.
		/// </summary>
		public override void GetDropValues(SubsystemTerrain subsystemTerrain, int oldValue, int newValue, int toolLevel, List<BlockDropValue> dropValues, out bool showDebris)
		{
			showDebris = true;
			if (toolLevel < RequiredToolLevel) {
				return;
			}
			if (Random.Float(0f, 1f) < 0.22f) {
				base.GetDropValues(subsystemTerrain, oldValue, newValue, toolLevel, dropValues, out showDebris);
			} else {
				int rounds = Random.Int(1, 1);
				for (int i = 0; i < rounds; i++) {
					// HeiyanpaBlock is the guaranteed item here. The six rolls that follow draw
					// from the shared Random in the order of the Add calls.
					dropValues.Add(new BlockDropValue {
						Value = Terrain.MakeBlockValue(HeiyanpaBlock.Index),
						Count = 1
					});
					if (Random.Float(0f, 1f) < 0.22f) {
						dropValues.Add(new BlockDropValue {
							Value = Terrain.MakeBlockValue(HeiyanchanlBlock.Index),
							Count = 1
						});
					}
					if (Random.Float(0f, 1f) < 0.22f) {
						dropValues.Add(new BlockDropValue {
							Value = Terrain.MakeBlockValue(HeiyandaoBlock.Index),
							Count = 1
						});
					}
					if (Random.Float(0f, 1f) < 0.22f) {
						dropValues.Add(new BlockDropValue {
							Value = Terrain.MakeBlockValue(HeiyanfuBlock.Index),
							Count = 1
						});
					}
					if (Random.Float(0f, 1f) < 0.22f) {
						dropValues.Add(new BlockDropValue {
							Value = Terrain.MakeBlockValue(HeiyangaoBlock.Index),
							Count = 1
						});
					}
					if (Random.Float(0f, 1f) < 0.22f) {
						dropValues.Add(new BlockDropValue {
							Value = Terrain.MakeBlockValue(HeiyanmaoBlock.Index),
							Count = 1
						});
					}
					if (Random.Float(0f, 1f) < 0.22f) {
						dropValues.Add(new BlockDropValue {
							Value = Terrain.MakeBlockValue(HEIYANCHUI.Index),
							Count = 1
						});
					}
				}
			}
		}
	}
	/// 红包
	public class HONGBAO : FlatBlock
	{
		/// <summary>
		/// HONGBAO and the three YASUIQIAN types are plain FlatBlocks that take 784 down to 781.
		/// </summary>
		public new const int Index = 784;

		public HONGBAO()
		{
		}
	}
	/// 压岁钱铜
	public class YASUIQIANTONG : FlatBlock
	{
		public new const int Index = 783;

		public YASUIQIANTONG()
		{
		}
	}
	/// 压岁钱银
	public class YASUIQIANYIN : FlatBlock
	{
		public new const int Index = 782;

		public YASUIQIANYIN()
		{
		}
	}
	/// 压岁钱金
	public class YASUIQIANJIN : FlatBlock
	{
		public new const int Index = 781;

		public YASUIQIANJIN()
		{
		}
	}
	/// 2021年春节灯笼
	public class CHUIJIEDENGLONG2021 : CubeBlock
	{
		/// <summary>
		/// Declares only its Index and keeps CubeBlock's default construction.
		/// </summary>
		public new const int Index = 780;
	}
	/// 水金（方块）
	public class SHUIJINKUANGBlock : CubeBlock
	{
		/// <summary>
		/// The three ore cube blocks take 699 to 697. Their Index values are also the ore values
		/// that the generation behaviors below pass as value.
		/// </summary>
		public new const int Index = 699;

		public SHUIJINKUANGBlock()
		{
		}
	}
	/// 黑金（方块）
	public class HEIJINKUANGBlock : CubeBlock
	{
		public new const int Index = 698;

		public HEIJINKUANGBlock()
		{
		}
	}
	/// 紫水金（方块）
	public class ZISHUIJINKUANGBlock : CubeBlock
	{
		public new const int Index = 697;

		public ZISHUIJINKUANGBlock()
		{
		}
	}
	/// 黑金的形状
	public class HEIJIN : ChunkBlock
	{
		public new const int Index = 696;

		/// <summary>
		/// CreateRotationX(0f) is the identity, so the transform reduces to a 2-radian turn about Z
		/// plus the translation (0.9375, 0.1875, 0). ZISHUIJIN uses the same matrices and differs
		/// only in Color.
		/// </summary>
		public HEIJIN() : base(Matrix.CreateRotationX(0f) * Matrix.CreateRotationZ(2f), Matrix.CreateTranslation(0.9375f, 0.1875f, 0f), new Color(31, 34, 36), false)
		{
		}
	}
	/// <summary>
	/// 紫水金的形状
	/// </summary>
	public class ZISHUIJIN : ChunkBlock
	{
		public new const int Index = 695;

		public ZISHUIJIN() : base(Matrix.CreateRotationX(0f) * Matrix.CreateRotationZ(2f), Matrix.CreateTranslation(0.9375f, 0.1875f, 0f), new Color(85, 0, 161), false)
		{
		}
	}
}
namespace Game
{
	/// <summary>
	/// 水金矿
	/// </summary>
	internal class SHUIJINKUANG : SubsystemBlockBehavior
	{

		/// <summary>
		/// Builds a fresh one-element array on each read, which ties this behavior to
		/// SHUIJINKUANGBlock.Index alone.
		/// </summary>
		public override int[] HandledBlocks => new int[]
		{
		SHUIJINKUANGBlock.Index
		};

		/// <summary>
		/// Paints clusters into the one chunk passed in. The brushes write value, replacevalue goes
		/// to PaintFastSelective with each cluster, and minHeight to maxHeight bound each cluster's
		/// origin height.
		/// </summary>
		public void generateMineralLikeCoal(TerrainChunk chunk, int value, int replacevalue, int minHeight, int maxHeight)
		{
			int chunkX = chunk.Coords.X;
			// Coords.Y holds the chunk's Z coordinate. The l * 16 and m * 16 below turn chunk
			// coordinates into world block coordinates.
			int chunkZ = chunk.Coords.Y;
			List<TerrainBrush> list = new List<TerrainBrush>();
			// The fixed seed gives every chunk the same 16 brush shapes. Positions and heights are
			// drawn below from a seed of each chunk's own coordinates, so a neighbour's clusters
			// are the ones that neighbour places itself.
			Random random = new Random(17);
			// All 16 shapes come from one random sequence, so changing how many draws this loop
			// makes shifts every later brush.
			for (int i = 0; i < 16; i++)
			{
				TerrainBrush terrainBrush = new TerrainBrush();
				// Each brush gets 4 to 12 strokes. Each stroke is a straight walk from the brush
				// origin in its own random direction.
				int strokeCount = random.Int(4, 12);
				for (int j = 0; j < strokeCount; j++)
				{
					// The direction is scaled to length 0.5, so a stroke advances half a block per
					// step and consecutive steps often floor to the same cell. With direction (1,
					// 0, 0) and 8 steps, positions 0, 0.5 … 3.5 fill cells 0, 0, 1, 1, 2, 2, 3, 3,
					// a line four blocks long.
					Vector3 v = 0.5f * Vector3.Normalize(new Vector3(random.Float(-1f, 1f), random.Float(-1f, 1f), random.Float(-1f, 1f)));
					int stepCount = random.Int(3, 8);
					Vector3 vector = Vector3.Zero;
					for (int k = 0; k < stepCount; k++)
					{
						// Strokes start at the origin and may head in any direction, so
						// coordinates can be negative and a brush spreads around its paint point.
						terrainBrush.AddBox((int)MathUtils.Floor(vector.X), (int)MathUtils.Floor(vector.Y), (int)MathUtils.Floor(vector.Z), 1, 1, 1, value);
						vector += v;
					}
				}
				// Only the first brush also sets its origin cell to SHUIJINKUANGBlock.Index
				// through AddCell, whatever the value argument is.
				if (i == 0)
				{
					terrainBrush.AddCell(0, 0, 0, SHUIJINKUANGBlock.Index);
				}
				// Each brush is compiled once here and then reused for every cluster painted
				// below.
				terrainBrush.Compile();
				list.Add(terrainBrush);
			}
			// Walks the 3 × 3 group of chunks centred on this one, so clusters whose origin lies
			// in an adjacent chunk are still painted against this chunk.
			for (int l = chunkX - 1; l <= chunkX + 1; l++)
			{
				for (int m = chunkZ - 1; m <= chunkZ + 1; m++)
				{
					// For chunk (2, 3) the seed is 17 + 2 + 65536 × 3 = 196627. Each cluster then
					// draws x, y, z and a brush in that order; reordering the draws changes every
					// position for the same chunk.
					random = new Random(17 + l + 65536 * m);
					// The factor is sampled at the chunk's corner in world blocks, while the
					// second noise term below takes raw chunk coordinates at frequency 0.33.
					float mountainRangeFactor = CalculateMountainRangeFactor(l * 16, m * 16);
					// The cast truncates. A factor of 1 with noise 0.5 gives 5 + 2 × 1 × 0.5 = 6
					// clusters, and a factor of 0 gives exactly 5 whatever the noise.
					int clusterCount = (int)(5f + (2f * mountainRangeFactor * SimplexNoise.OctavedNoise(l, m, 0.33f, 1, 1f, 1f, false)));
					for (int n = 0; n < clusterCount; n++)
					{
						// x and z stay within chunk (l, m), 16 offsets each, while y can fall
						// anywhere from minHeight to maxHeight.
						int x2 = l * 16 + random.Int(0, 15);
						int y2 = random.Int(minHeight, maxHeight);
						int z = m * 16 + random.Int(0, 15);
						list[random.Int(0, list.Count - 1)].PaintFastSelective(chunk, x2, y2, z, replacevalue);
					}
				}
			}
		}

		/// <summary>
		/// Folds the noise n into 1 − |2n − 1|, which peaks at 1 when n = 0.5 and drops to 0 at n =
		/// 0 and n = 1. For example, n = 0.75 gives 1 − 0.5 = 0.5.
		/// </summary>
		public float CalculateMountainRangeFactor(float x, float z)
		{
			return 1f - MathUtils.Abs(2f * SimplexNoise.OctavedNoise(x, z, 0.0014f, 3, 1.91f, 0.75f, false) - 1f);
		}

		public override void OnChunkInitialized(TerrainChunk chunk)
		{
			// Returns without painting when IsLoaded is set, so only chunks without that flag
			// receive ore.
			if (chunk.IsLoaded)
			{
				return;
			}
			// Origin heights run from 128 to 256 for this ore. HEIJINKUANG starts at 143 and
			// ZISHUIJINKUANG at 144.
			generateMineralLikeCoal(chunk, SHUIJINKUANGBlock.Index, 3, 128, 256);
		}
	}
	/// <summary>
	/// 黑金矿
	/// </summary>
	internal class HEIJINKUANG : SubsystemBlockBehavior
	{
		public override int[] HandledBlocks => new int[]
		{
		HEIJINKUANGBlock.Index
		};

		/// <summary>
		/// Line for line the same routine as in SHUIJINKUANG apart from the AddCell block. Any edit
		/// to cluster shape or density has to be made in all three classes to keep the ores alike.
		/// </summary>
		public void generateMineralLikeCoal(TerrainChunk chunk, int value, int replacevalue, int minHeight, int maxHeight)
		{
			int chunkX = chunk.Coords.X;
			int chunkZ = chunk.Coords.Y;
			List<TerrainBrush> list = new List<TerrainBrush>();
			Random random = new Random(17);
			for (int i = 0; i < 16; i++)
			{
				TerrainBrush terrainBrush = new TerrainBrush();
				int strokeCount = random.Int(4, 12);
				for (int j = 0; j < strokeCount; j++)
				{
					Vector3 v = 0.5f * Vector3.Normalize(new Vector3(random.Float(-1f, 1f), random.Float(-1f, 1f), random.Float(-1f, 1f)));
					int stepCount = random.Int(3, 8);
					Vector3 vector = Vector3.Zero;
					for (int k = 0; k < stepCount; k++)
					{
						terrainBrush.AddBox((int)MathUtils.Floor(vector.X), (int)MathUtils.Floor(vector.Y), (int)MathUtils.Floor(vector.Z), 1, 1, 1, value);
						vector += v;
					}
				}
				if (i == 0)
				{
					// The first brush's origin cell here is HEIJINKUANGBlock.Index.
					terrainBrush.AddCell(0, 0, 0, HEIJINKUANGBlock.Index);
				}
				terrainBrush.Compile();
				list.Add(terrainBrush);
			}
			for (int l = chunkX - 1; l <= chunkX + 1; l++)
			{
				for (int m = chunkZ - 1; m <= chunkZ + 1; m++)
				{
					random = new Random(17 + l + 65536 * m);
					float mountainRangeFactor = CalculateMountainRangeFactor(l * 16, m * 16);
					// With the same seeds and the same noise, this count matches SHUIJINKUANG's
					// for each chunk, so the two ores get the same number of clusters.
					int clusterCount = (int)(5f + (2f * mountainRangeFactor * SimplexNoise.OctavedNoise(l, m, 0.33f, 1, 1f, 1f, false)));
					for (int n = 0; n < clusterCount; n++)
					{
						int x2 = l * 16 + random.Int(0, 15);
						int y2 = random.Int(minHeight, maxHeight);
						int z = m * 16 + random.Int(0, 15);
						list[random.Int(0, list.Count - 1)].PaintFastSelective(chunk, x2, y2, z, replacevalue);
					}
				}
			}
		}

		/// <summary>
		/// 计算群山的因子
		/// 用单纯形噪音算出群山
		/// </summary>
		/// <param name="x">x轴坐标</param>
		/// <param name="z">z轴坐标</param>
		public float CalculateMountainRangeFactor(float x, float z)
		{
			// Same folding as in SHUIJINKUANG, so all three ores see the same factor at a given
			// chunk corner.
			return 1f - MathUtils.Abs(2f * SimplexNoise.OctavedNoise(x, z, 0.0014f, 3, 1.91f, 0.75f, false) - 1f);
		}

		public override void OnChunkInitialized(TerrainChunk chunk)
		{
			if (chunk.IsLoaded)
			{
				return;
			}
			// Starts at height 143, one below ZISHUIJINKUANG and fifteen above SHUIJINKUANG.
			generateMineralLikeCoal(chunk, HEIJINKUANGBlock.Index, 3, 143, 256);
		}
	}
	/// <summary>
	/// 紫水金矿
	/// </summary>
	internal class ZISHUIJINKUANG : SubsystemBlockBehavior
	{
		public override int[] HandledBlocks => new int[]
		{
		ZISHUIJINKUANGBlock.Index
		};

		/// <summary>
		/// A third copy of the routine; only the AddCell block and the caller's height range set
		/// this ore apart.
		/// </summary>
		public void generateMineralLikeCoal(TerrainChunk chunk, int value, int replacevalue, int minHeight, int maxHeight)
		{
			int chunkX = chunk.Coords.X;
			int chunkZ = chunk.Coords.Y;
			List<TerrainBrush> list = new List<TerrainBrush>();
			Random random = new Random(17);
			for (int i = 0; i < 16; i++)
			{
				TerrainBrush terrainBrush = new TerrainBrush();
				int strokeCount = random.Int(4, 12);
				for (int j = 0; j < strokeCount; j++)
				{
					Vector3 v = 0.5f * Vector3.Normalize(new Vector3(random.Float(-1f, 1f), random.Float(-1f, 1f), random.Float(-1f, 1f)));
					int stepCount = random.Int(3, 8);
					Vector3 vector = Vector3.Zero;
					for (int k = 0; k < stepCount; k++)
					{
						terrainBrush.AddBox((int)MathUtils.Floor(vector.X), (int)MathUtils.Floor(vector.Y), (int)MathUtils.Floor(vector.Z), 1, 1, 1, value);
						vector += v;
					}
				}
				if (i == 0)
				{
					// The first brush's origin cell here is ZISHUIJINKUANGBlock.Index.
					terrainBrush.AddCell(0, 0, 0, ZISHUIJINKUANGBlock.Index);
				}
				terrainBrush.Compile();
				list.Add(terrainBrush);
			}
			for (int l = chunkX - 1; l <= chunkX + 1; l++)
			{
				for (int m = chunkZ - 1; m <= chunkZ + 1; m++)
				{
					random = new Random(17 + l + 65536 * m);
					float mountainRangeFactor = CalculateMountainRangeFactor(l * 16, m * 16);
					int clusterCount = (int)(5f + (2f * mountainRangeFactor * SimplexNoise.OctavedNoise(l, m, 0.33f, 1, 1f, 1f, false)));
					for (int n = 0; n < clusterCount; n++)
					{
						int x2 = l * 16 + random.Int(0, 15);
						int y2 = random.Int(minHeight, maxHeight);
						int z = m * 16 + random.Int(0, 15);
						list[random.Int(0, list.Count - 1)].PaintFastSelective(chunk, x2, y2, z, replacevalue);
					}
				}
			}
		}

		/// <summary>
		/// 计算群山的因子
		/// 用单纯形噪音算出群山
		/// </summary>
		/// <param name="x">x轴坐标</param>
		/// <param name="z">z轴坐标</param>
		public float CalculateMountainRangeFactor(float x, float z)
		{
			return 1f - MathUtils.Abs(2f * SimplexNoise.OctavedNoise(x, z, 0.0014f, 3, 1.91f, 0.75f, false) - 1f);
		}

		public override void OnChunkInitialized(TerrainChunk chunk)
		{
			if (chunk.IsLoaded)
			{
				return;
			}
			// Origin heights run from 144 to 256, the narrowest range of the three ores.
			generateMineralLikeCoal(chunk, ZISHUIJINKUANGBlock.Index, 3, 144, 256);
		}
	}
}
