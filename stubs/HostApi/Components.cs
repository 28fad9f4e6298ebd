// Stands in for the host game's player components: GUI, body, miner and inventory.
using System.Collections.Generic;
using Engine;
using GameEntitySystem;

namespace Game
{
	public class ComponentGui : Component
	{
		public List<string> Messages = new List<string>();

		public void DisplaySmallMessage(string text, Color color, bool option1, bool option2)
		{
			Messages.Add(text);
		}
	}

	public class ComponentPlayer : Component
	{
		public ComponentGui ComponentGui => Entity.FindComponent<ComponentGui>();

		/// <summary>
		/// The player's GUI: a container that holds the StackPanelWidget "MoreContents".
		/// </summary>
		public ContainerWidget GuiWidget = new ContainerWidget();

		public ComponentPlayer()
		{
			GuiWidget.Children.Add(new StackPanelWidget { Name = "MoreContents" });
		}
	}

	public class ComponentBody : Component
	{
		public Vector3 Position;
	}

	public interface IInventory
	{
		int GetSlotValue(int slotIndex);

		void RemoveSlotItems(int slotIndex, int count);
	}

	public class ComponentInventory : Component, IInventory
	{
		private int[] m_values;

		private int[] m_counts;

		public int ActiveSlotIndex;

		public ComponentInventory(int slotsCount)
		{
			m_values = new int[slotsCount];
			m_counts = new int[slotsCount];
		}

		public int SlotsCount => m_values.Length;

		public int GetSlotValue(int slotIndex)
		{
			return m_values[slotIndex];
		}

		public int GetSlotCount(int slotIndex)
		{
			return m_counts[slotIndex];
		}

		public void AddSlotItems(int slotIndex, int value, int count)
		{
			m_values[slotIndex] = value;
			m_counts[slotIndex] += count;
		}

		/// <summary>
		/// Takes up to count items; an emptied slot holds nothing (0).
		/// </summary>
		public void RemoveSlotItems(int slotIndex, int count)
		{
			m_counts[slotIndex] = System.Math.Max(0, m_counts[slotIndex] - count);
			if (m_counts[slotIndex] == 0)
			{
				m_values[slotIndex] = 0;
			}
		}
	}

	public struct CellFace
	{
		public int X;

		public int Y;

		public int Z;

		public CellFace(int x, int y, int z)
		{
			X = x;
			Y = y;
			Z = z;
		}
	}

	public struct TerrainRaycastResult
	{
		public CellFace CellFace;
	}

	public enum RaycastMode
	{
		Digging
	}

	public class ComponentMiner : Component
	{
		public const float RaycastStep = 0.01f;

		public const float RaycastReach = 100f;

		public ComponentPlayer ComponentPlayer => Entity.FindComponent<ComponentPlayer>();

		/// <summary>
		/// The value in the active slot of the entity's inventory.
		/// </summary>
		public int ActiveBlockValue
		{
			get
			{
				ComponentInventory inventory = Entity.FindComponent<ComponentInventory>();
				return inventory.GetSlotValue(inventory.ActiveSlotIndex);
			}
		}

		/// <summary>
		/// Steps along the ray through the terrain to the first cell that is not air; null when
		/// there is none within reach.
		/// </summary>
		public T? Raycast<T>(Ray3 ray, RaycastMode mode, bool option1, bool option2, bool option3) where T : struct
		{
			Terrain terrain = Entity.Project.FindSubsystem<SubsystemTerrain>(true).Terrain;
			Vector3 direction = Vector3.Normalize(ray.Direction);
			for (float distance = 0f; distance <= RaycastReach; distance += RaycastStep)
			{
				Vector3 p = ray.Position + distance * direction;
				int x = Terrain.ToCell(p.X);
				int y = Terrain.ToCell(p.Y);
				int z = Terrain.ToCell(p.Z);
				if (Terrain.ExtractContents(terrain.GetCellValue(x, y, z)) != 0)
				{
					object result = new TerrainRaycastResult { CellFace = new CellFace(x, y, z) };
					return (T)result;
				}
			}
			return null;
		}
	}
}
