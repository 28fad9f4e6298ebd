// Stands in for the host game's loading part: it registers a mod's blocks and subsystems, lays out
// the terrain, adds the player and runs the frames and the player's actions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Engine;
using GameEntitySystem;
using TemplatesDatabase;

namespace Game
{
	public class World
	{
		public const int FirstFreeBlockIndex = 1000;

		public const int GroundHeight = 200;

		public const int GroundBlock = 3;

		public static readonly Vector3 PlayerStart = new Vector3(8f, GroundHeight, 8f);

		public static readonly Vector3 EyeOffset = new Vector3(0f, 1.5f, 0f);

		public Project Project = new Project();

		public Entity Player;

		private List<ButtonWidget> m_clickedButtons = new List<ButtonWidget>();

		private HashSet<Projectile> m_landedProjectiles = new HashSet<Projectile>();

		public World(Assembly modAssembly, GameMode gameMode, int? seasonCycle, StartingPositionMode startingPositionMode)
		{
			Time.Reset();
			DialogsManager.Dialogs.Clear();
			Array.Clear(BlocksManager.Blocks);
			RegisterBlocks(modAssembly);
			Subsystem[] hostSubsystems =
			{
				new SubsystemTerrain(), new SubsystemTimeOfDay(), new SubsystemGameInfo(), new SubsystemProjectiles(),
				new SubsystemExplosions(), new SubsystemTime(), new SubsystemBodies(), new SubsystemAudio()
			};
			IEnumerable<Subsystem> modSubsystems = modAssembly.GetTypes()
				.Where(t => typeof(Subsystem).IsAssignableFrom(t) && !t.IsAbstract)
				.Select(t => (Subsystem)Activator.CreateInstance(t, true))
				.ToList();
			foreach (Subsystem subsystem in hostSubsystems.Concat(modSubsystems))
			{
				Project.AddSubsystem(subsystem);
			}
			GameInfo.WorldSettings.GameMode = gameMode;
			GameInfo.WorldSettings.StartingPositionMode = startingPositionMode;
			foreach (Subsystem subsystem in hostSubsystems)
			{
				subsystem.Load(new ValuesDictionary());
			}
			foreach (Subsystem subsystem in modSubsystems)
			{
				ValuesDictionary valuesDictionary = new ValuesDictionary();
				if (seasonCycle.HasValue)
				{
					valuesDictionary.SetValue("SeasonCycle", seasonCycle.Value);
				}
				subsystem.Load(valuesDictionary);
			}
			for (int x = -1; x <= 1; x++)
			{
				for (int z = -1; z <= 1; z++)
				{
					CreateChunk(x, z);
				}
			}
			Player = new Entity(new ComponentPlayer(), new ComponentGui(), new ComponentBody { Position = PlayerStart }, new ComponentMiner(), new ComponentInventory(10));
			Project.AddEntity(Player);
		}

		public SubsystemTerrain SubsystemTerrain => Project.FindSubsystem<SubsystemTerrain>(true);

		public SubsystemGameInfo GameInfo => Project.FindSubsystem<SubsystemGameInfo>(true);

		public Vector3 Eye => Player.FindComponent<ComponentBody>().Position + EyeOffset;

		public ComponentInventory Inventory => Player.FindComponent<ComponentInventory>();

		public IEnumerable<Block> Blocks => BlocksManager.Blocks.Where(b => b != null);

		/// <summary>
		/// Each block at its own Index constant, the others at the free slots from 1000 up; then
		/// every block is initialized.
		/// </summary>
		private void RegisterBlocks(Assembly modAssembly)
		{
			List<Block> unplaced = new List<Block>();
			foreach (Type type in modAssembly.GetTypes().Where(t => typeof(Block).IsAssignableFrom(t) && !t.IsAbstract))
			{
				Block block = (Block)Activator.CreateInstance(type, true);
				FieldInfo index = type.GetField("Index", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
				if (index != null)
				{
					block.BlockIndex = (int)index.GetValue(null);
					BlocksManager.Blocks[block.BlockIndex] = block;
				}
				else
				{
					unplaced.Add(block);
				}
			}
			int next = FirstFreeBlockIndex;
			foreach (Block block in unplaced)
			{
				while (BlocksManager.Blocks[next] != null)
				{
					next++;
				}
				block.BlockIndex = next;
				BlocksManager.Blocks[next] = block;
			}
			foreach (Block block in Blocks)
			{
				block.Initialize();
			}
		}

		public IEnumerable<SubsystemBlockBehavior> GetBlockBehaviors(int value)
		{
			return Project.Subsystems.OfType<SubsystemBlockBehavior>().Where(b => b.HandledBlocks.Contains(Terrain.ExtractContents(value))).ToList();
		}

		/// <summary>
		/// A new chunk with block 3 below height 200 and air above, put into the terrain; every
		/// block behavior's OnChunkInitialized runs on it before it counts as loaded.
		/// </summary>
		public TerrainChunk CreateChunk(int x, int z)
		{
			TerrainChunk chunk = new TerrainChunk(x, z) { State = TerrainChunkState.Valid };
			for (int i = 0; i < TerrainChunk.Size; i++)
			{
				for (int k = 0; k < TerrainChunk.Size; k++)
				{
					for (int y = 0; y < GroundHeight; y++)
					{
						chunk.SetCellValue(i, y, k, GroundBlock);
					}
				}
			}
			SubsystemTerrain.AddChunk(chunk);
			foreach (SubsystemBlockBehavior behavior in Project.Subsystems.OfType<SubsystemBlockBehavior>())
			{
				behavior.OnChunkInitialized(chunk);
			}
			chunk.IsLoaded = true;
			return chunk;
		}

		/// <summary>
		/// Advances the frame time, the game time and the elapsed game time, runs what is due,
		/// updates every updateable subsystem and the shown dialogs, then clears the clicks.
		/// </summary>
		public void Frame(float dt)
		{
			Time.BeginFrame(dt);
			GameInfo.TotalElapsedGameTime += dt;
			Project.FindSubsystem<SubsystemTime>(true).Advance(dt);
			foreach (IUpdateable updateable in Project.Subsystems.OfType<IUpdateable>().ToList())
			{
				updateable.Update(dt);
			}
			foreach (Dialog dialog in DialogsManager.Dialogs.ToList())
			{
				dialog.Update();
			}
			foreach (ButtonWidget button in m_clickedButtons)
			{
				button.IsClicked = false;
			}
			m_clickedButtons.Clear();
		}

		/// <summary>
		/// Frames of 0.1 s until the seconds have passed.
		/// </summary>
		public void Wait(double seconds)
		{
			for (int i = 0; i < (int)Math.Round(seconds * 10.0); i++)
			{
				Frame(0.1f);
			}
		}

		/// <summary>
		/// Clicks the button for one frame.
		/// </summary>
		public void Click(ButtonWidget button)
		{
			button.IsClicked = true;
			m_clickedButtons.Add(button);
			Frame(0.1f);
		}

		/// <summary>
		/// Adds the player entity again.
		/// </summary>
		public void Respawn()
		{
			Project.AddEntity(Player);
		}

		/// <summary>
		/// Harvests water at the place through the behaviors that handle water.
		/// </summary>
		public BlockDropValue Harvest(int x, int y, int z)
		{
			int water = Terrain.MakeBlockValue(SubsystemWaterBlockBehavior.WaterIndex);
			BlockDropValue dropValue = new BlockDropValue { Value = water, Count = 1 };
			int newValue = 0;
			foreach (SubsystemBlockBehavior behavior in GetBlockBehaviors(water))
			{
				behavior.OnItemHarvested(x, y, z, water, ref dropValue, ref newValue);
			}
			return dropValue;
		}

		/// <summary>
		/// The drops of a block of that value broken with a tool of that level.
		/// </summary>
		public List<BlockDropValue> Dig(int value, int toolLevel)
		{
			List<BlockDropValue> dropValues = new List<BlockDropValue>();
			BlocksManager.Blocks[Terrain.ExtractContents(value)].GetDropValues(SubsystemTerrain, value, 0, toolLevel, dropValues, out bool _);
			return dropValues;
		}

		/// <summary>
		/// Makes the slot active and uses its item along the ray from the eye to the cell's centre.
		/// </summary>
		public bool Use(int slotIndex, int x, int y, int z)
		{
			Inventory.ActiveSlotIndex = slotIndex;
			Ray3 ray = new Ray3(Eye, new Vector3(x + 0.5f, y + 0.5f, z + 0.5f) - Eye);
			ComponentMiner miner = Player.FindComponent<ComponentMiner>();
			bool used = false;
			foreach (SubsystemBlockBehavior behavior in GetBlockBehaviors(Inventory.GetSlotValue(slotIndex)))
			{
				used |= behavior.OnUse(ray, miner);
			}
			return used;
		}

		/// <summary>
		/// Opens the slot's item for editing.
		/// </summary>
		public void Edit(int slotIndex)
		{
			foreach (SubsystemBlockBehavior behavior in GetBlockBehaviors(Inventory.GetSlotValue(slotIndex)))
			{
				behavior.OnEditInventoryItem(Inventory, slotIndex, Player.FindComponent<ComponentPlayer>());
			}
		}

		/// <summary>
		/// Throws an item of that value from the player's eye.
		/// </summary>
		public Projectile Throw(int value)
		{
			Projectile projectile = Project.FindSubsystem<SubsystemProjectiles>(true).AddProjectile(value, Eye, Vector3.Zero, Vector3.Zero, Player.FindComponent<ComponentPlayer>());
			foreach (SubsystemBlockBehavior behavior in GetBlockBehaviors(value))
			{
				behavior.OnFiredAsProjectile(projectile);
			}
			return projectile;
		}

		/// <summary>
		/// Each flying projectile drops onto the top solid cell of its column and hits it; it is
		/// removed when a behavior takes the hit or when it disappears on stopping. Returns those
		/// that were flying.
		/// </summary>
		public List<Projectile> Land()
		{
			List<Projectile> projectiles = Project.FindSubsystem<SubsystemProjectiles>(true).Projectiles;
			List<Projectile> flying = projectiles.Where(p => !m_landedProjectiles.Contains(p)).ToList();
			foreach (Projectile projectile in flying)
			{
				int x = Terrain.ToCell(projectile.Position.X);
				int z = Terrain.ToCell(projectile.Position.Z);
				int y = TerrainChunk.Height - 1;
				while (y > 0 && Terrain.ExtractContents(SubsystemTerrain.Terrain.GetCellValue(x, y, z)) == 0)
				{
					y--;
				}
				projectile.Position = new Vector3(projectile.Position.X, y + 1, projectile.Position.Z);
				projectile.Velocity = Vector3.Zero;
				bool hit = false;
				foreach (SubsystemBlockBehavior behavior in GetBlockBehaviors(projectile.Value))
				{
					hit |= behavior.OnHitAsProjectile(new CellFace(x, y, z), null, projectile);
				}
				if (hit || projectile.ProjectileStoppedAction == ProjectileStoppedAction.Disappear)
				{
					projectiles.Remove(projectile);
				}
				else
				{
					m_landedProjectiles.Add(projectile);
				}
			}
			return flying;
		}
	}
}
