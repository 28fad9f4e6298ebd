// Stands in for the host game's subsystems that the parts look up or derive from.
using System;
using System.Collections.Generic;
using Engine;
using GameEntitySystem;
using TemplatesDatabase;

namespace Game
{
	public enum GameMode
	{
		Creative,
		Survival
	}

	public enum StartingPositionMode
	{
		First,
		Second,
		Third
	}

	public class WorldSettings
	{
		public GameMode GameMode;

		public StartingPositionMode StartingPositionMode;
	}

	public class SubsystemGameInfo : Subsystem
	{
		public double TotalElapsedGameTime;

		public WorldSettings WorldSettings = new WorldSettings();
	}

	public class SubsystemTimeOfDay : Subsystem
	{
		public const double DayDuration = 300.0;

		public double CalculateDay(double totalTime)
		{
			return totalTime / DayDuration;
		}
	}

	public class SubsystemTime : Subsystem
	{
		private List<(double Time, Action Action)> m_delayedExecutions = new List<(double, Action)>();

		public double GameTime;

		public void QueueGameTimeDelayedExecution(double time, Action action)
		{
			m_delayedExecutions.Add((time, action));
		}

		internal void Advance(double dt)
		{
			GameTime += dt;
			Time.RunDue(m_delayedExecutions, GameTime);
		}
	}

	public class SubsystemTerrain : Subsystem
	{
		public Terrain Terrain = new Terrain();

		public TerrainUpdater TerrainUpdater = new TerrainUpdater();

		/// <summary>
		/// Puts the chunk into the terrain and among the updater's chunks.
		/// </summary>
		public void AddChunk(TerrainChunk chunk)
		{
			Terrain.AddChunk(chunk);
			TerrainUpdater.m_updateParameters.Chunks = Terrain.Chunks;
		}
	}

	public abstract class SubsystemBlockBehavior : Subsystem
	{
		public abstract int[] HandledBlocks { get; }

		public SubsystemTerrain SubsystemTerrain { get; private set; }

		public override void Load(ValuesDictionary valuesDictionary)
		{
			SubsystemTerrain = Project.FindSubsystem<SubsystemTerrain>(true);
		}

		public virtual void OnChunkInitialized(TerrainChunk chunk)
		{
		}

		public virtual void OnItemHarvested(int x, int y, int z, int blockValue, ref BlockDropValue dropValue, ref int newBlockValue)
		{
		}

		public virtual bool OnHitAsProjectile(CellFace? cellFace, ComponentBody componentBody, WorldItem worldItem)
		{
			return false;
		}

		public virtual bool OnEditInventoryItem(IInventory inventory, int slotIndex, ComponentPlayer componentPlayer)
		{
			return false;
		}

		public virtual bool OnUse(Ray3 ray, ComponentMiner componentMiner)
		{
			return false;
		}

		public virtual void OnFiredAsProjectile(Projectile projectile)
		{
		}
	}

	/// <summary>
	/// Handles water (18); the harvested drop stays as it was given.
	/// </summary>
	public class SubsystemWaterBlockBehavior : SubsystemBlockBehavior, IUpdateable
	{
		public const int WaterIndex = 18;

		public override int[] HandledBlocks => new int[] { WaterIndex };

		public UpdateOrder UpdateOrder => UpdateOrder.Default;

		/// <summary>
		/// Does nothing in this stub, so water never flows, unlike the game, where this behavior
		/// spreads water over time.
		/// </summary>
		public void Update(float dt)
		{
		}
	}

	public class SubsystemWeather : Subsystem
	{
		/// <summary>
		/// A place is frozen when the temperature, less one for every 8 cells above 64, is 0 or less.
		/// </summary>
		public static bool IsPlaceFrozen(int temperature, int y)
		{
			return temperature - Math.Max(0, (y - 64) / 8) <= 0;
		}
	}

	public class WorldItem
	{
		public Vector3 Position;

		public int Value;
	}

	public enum ProjectileStoppedAction
	{
		Stay,
		Disappear
	}

	public class SmokeTrailParticleSystem
	{
		public int Count;

		public float Size;

		public float Duration;

		public Color Color;

		public SmokeTrailParticleSystem(int count, float size, float duration, Color color)
		{
			Count = count;
			Size = size;
			Duration = duration;
			Color = color;
		}
	}

	public class Projectile : WorldItem
	{
		public Vector3 Velocity;

		public Component Owner;

		public SmokeTrailParticleSystem TrailParticleSystem;

		public ProjectileStoppedAction ProjectileStoppedAction;

		public bool IsIncendiary;
	}

	public class SubsystemProjectiles : Subsystem
	{
		public List<Projectile> Projectiles = new List<Projectile>();

		public Projectile AddProjectile(int value, Vector3 position, Vector3 velocity, Vector3 angularVelocity, Component owner)
		{
			// In this stub angularVelocity is not kept, unlike the game, where the projectile
			// spins with it.
			Projectile projectile = new Projectile { Value = value, Position = position, Velocity = velocity, Owner = owner };
			Projectiles.Add(projectile);
			return projectile;
		}

		public void AddTrail(Projectile projectile, Vector3 offset, SmokeTrailParticleSystem trail)
		{
			projectile.TrailParticleSystem = trail;
		}
	}

	public class SubsystemExplosions : Subsystem
	{
		public List<(int X, int Y, int Z, float Pressure, bool IsIncendiary)> Explosions = new List<(int, int, int, float, bool)>();

		public void AddExplosion(int x, int y, int z, float pressure, bool isIncendiary, bool noExplosionSound)
		{
			// In this stub the explosion is only recorded, unlike the game, which damages the
			// blocks and bodies around it and plays a sound unless noExplosionSound is set.
			Explosions.Add((x, y, z, pressure, isIncendiary));
		}
	}

	public class SubsystemBodies : Subsystem
	{
		public List<ComponentBody> Bodies = new List<ComponentBody>();

		public override void OnEntityAdded(Entity entity)
		{
			ComponentBody body = entity.FindComponent<ComponentBody>();
			if (body != null && !Bodies.Contains(body))
			{
				Bodies.Add(body);
			}
		}
	}

	public class SubsystemAudio : Subsystem
	{
		public List<(string Name, float Volume, Vector3 Position)> Sounds = new List<(string, float, Vector3)>();

		public void PlaySound(string name, float volume, float pitch, Vector3 position, float minDistance, bool autoDelay)
		{
			// In this stub the sound is only recorded and pitch, minDistance and autoDelay are
			// ignored, unlike the game, which plays the sound.
			Sounds.Add((name, volume, position));
		}
	}
}
