// Stands in for the host game's blocks: the base classes that the parts' blocks derive from.
using System.Collections.Generic;
using Engine;
using Engine.Graphics;

namespace Game
{
	public class Random
	{
		private System.Random m_random;

		public Random()
		{
			m_random = new System.Random();
		}

		public Random(int seed)
		{
			m_random = new System.Random(seed);
		}

		/// <summary>
		/// A whole number from min to max, max included.
		/// </summary>
		public int Int(int min, int max)
		{
			return m_random.Next(min, max + 1);
		}

		public float Float(float min, float max)
		{
			return min + (float)m_random.NextDouble() * (max - min);
		}
	}

	public enum UpdateOrder
	{
		Default
	}

	public interface IUpdateable
	{
		UpdateOrder UpdateOrder { get; }

		void Update(float dt);
	}

	public struct BlockDropValue
	{
		public int Value;

		public int Count;
	}

	public class DrawBlockEnvironmentData
	{
	}

	public class BlockGeometryGenerator
	{
	}

	public class TerrainGeometry
	{
	}

	public abstract class Block
	{
		public static Random Random = new Random();

		public int BlockIndex;

		public int RequiredToolLevel;

		public bool DisintegratesOnHit;

		public float ProjectileTipOffset;

		public float ProjectileDamping = 1f;

		public string DefaultDescription = string.Empty;

		public Vector3 DefaultIconViewOffset = Vector3.Zero;

		public virtual void Initialize()
		{
		}

		public virtual float GetExplosionPressure(int value)
		{
			return 0f;
		}

		public virtual bool GetExplosionIncendiary(int value)
		{
			return false;
		}

		public virtual string GetDescription(int value)
		{
			return DefaultDescription;
		}

		public virtual string GetDisplayName(SubsystemTerrain subsystemTerrain, int value)
		{
			return GetType().Name;
		}

		public virtual Vector3 GetIconViewOffset(int value, DrawBlockEnvironmentData environmentData)
		{
			return DefaultIconViewOffset;
		}

		public virtual float GetIconViewScale(int value, DrawBlockEnvironmentData environmentData)
		{
			return 1f;
		}

		public virtual IEnumerable<int> GetCreativeValues()
		{
			yield return Terrain.MakeBlockValue(BlockIndex);
		}

		/// <summary>
		/// In this stub the body is empty, so a block that does not override it draws nothing; in
		/// the game, DrawBlock is abstract and every block draws itself.
		/// </summary>
		public virtual void DrawBlock(PrimitivesRenderer3D primitivesRenderer, int value, Color color, float size, ref Matrix matrix, DrawBlockEnvironmentData environmentData)
		{
		}

		/// <summary>
		/// Empty in this stub, whereas the game's Block declares it abstract.
		/// </summary>
		public virtual void GenerateTerrainVertices(BlockGeometryGenerator generator, TerrainGeometry geometry, int value, int x, int y, int z)
		{
		}

		/// <summary>
		/// A broken block drops itself once.
		/// </summary>
		public virtual void GetDropValues(SubsystemTerrain subsystemTerrain, int oldValue, int newValue, int toolLevel, List<BlockDropValue> dropValues, out bool showDebris)
		{
			showDebris = true;
			// In this stub, toolLevel and RequiredToolLevel are ignored, so a block drops even for
			// a weak tool; the game drops nothing when toolLevel is below RequiredToolLevel.
			dropValues.Add(new BlockDropValue { Value = oldValue, Count = 1 });
		}
	}

	public abstract class CubeBlock : Block
	{
	}

	public abstract class FlatBlock : Block
	{
	}

	public abstract class FoodBlock : FlatBlock
	{
		public string m_modelName;

		public Matrix m_transform;

		public Color m_color;

		public int m_number;

		protected FoodBlock(string modelName, Matrix transform, Color color, int number)
		{
			m_modelName = modelName;
			m_transform = transform;
			m_color = color;
			m_number = number;
		}
	}

	public abstract class ChunkBlock : Block
	{
		public Matrix m_transform;

		public Matrix m_translation;

		public Color m_color;

		public bool m_flag;

		protected ChunkBlock(Matrix transform, Matrix translation, Color color, bool flag)
		{
			m_transform = transform;
			m_translation = translation;
			m_color = color;
			m_flag = flag;
		}
	}

	/// <summary>
	/// The tools keep the two values that their constructors are given.
	/// </summary>
	public abstract class ToolBlock : FlatBlock
	{
		public int[] ToolValues;

		protected ToolBlock(int value1, int value2)
		{
			ToolValues = new int[] { value1, value2 };
		}
	}

	public abstract class AxeBlock : ToolBlock
	{
		protected AxeBlock(int value1, int value2) : base(value1, value2)
		{
		}
	}

	public abstract class HammerBlock : ToolBlock
	{
		protected HammerBlock(int value1, int value2) : base(value1, value2)
		{
		}
	}

	public abstract class MacheteBlock : ToolBlock
	{
		protected MacheteBlock(int value1, int value2) : base(value1, value2)
		{
		}
	}

	public abstract class PickaxeBlock : ToolBlock
	{
		protected PickaxeBlock(int value1, int value2) : base(value1, value2)
		{
		}
	}

	public abstract class RakeBlock : ToolBlock
	{
		protected RakeBlock(int value1, int value2) : base(value1, value2)
		{
		}
	}

	public abstract class ShovelBlock : ToolBlock
	{
		protected ShovelBlock(int value1, int value2) : base(value1, value2)
		{
		}
	}

	public abstract class SpearBlock : ToolBlock
	{
		protected SpearBlock(int value1, int value2) : base(value1, value2)
		{
		}
	}

	public class BlockMesh
	{
		public List<ModelMeshPart> MeshParts = new List<ModelMeshPart>();

		public void AppendModelMeshPart(ModelMeshPart meshPart, Matrix matrix, bool option1, bool option2, bool option3, bool option4, Color color)
		{
			// This stub ignores the matrix, the flags and the color and only keeps the part,
			// unlike the game, which copies the part's vertices into the mesh, transformed and
			// coloured.
			MeshParts.Add(meshPart);
		}

		/// <summary>
		/// The bone's transform times those of its parents, up to the root.
		/// </summary>
		public static Matrix GetBoneAbsoluteTransform(ModelBone modelBone)
		{
			return modelBone.ParentBone == null ? modelBone.Transform : modelBone.Transform * GetBoneAbsoluteTransform(modelBone.ParentBone);
		}
	}

	public static class BlocksManager
	{
		public static Block[] Blocks = new Block[1024];

		/// <summary>
		/// Records the mesh parts' names, the texture's name and the size.
		/// </summary>
		public static void DrawMeshBlock(PrimitivesRenderer3D primitivesRenderer, BlockMesh blockMesh, Texture2D texture, Color color, float size, ref Matrix matrix, DrawBlockEnvironmentData environmentData)
		{
			primitivesRenderer.Draws.Add($"mesh {string.Join(",", blockMesh.MeshParts.ConvertAll(p => p.Name))} texture {texture.Name} size {size}");
		}
	}
}
