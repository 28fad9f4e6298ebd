/*
 * Exercises MissileBlock and its behaviour through the test World, where Missile(data) builds one
 * of four variants and Launcher is the item used to aim and fire. Using the launcher stores one
 * target per player in MissileBlockBehavior.missileDatas. Editing a launcher slot then fires the
 * missile in the next slot to a point high above that target. Projectiles get their trail and fire
 * sound from thrown setup or the update loop. On landing, each variant makes its own pattern of
 * blasts in SubsystemExplosions, which the Explosions helper reads back as recorded tuples.
 */
using System.Linq;
using Engine;
using Engine.Graphics;
using GaldaVik;
using Xunit;

namespace Game.Tests
{
	public class MissileTests
	{
		private const int Launcher = 49707;

		/// <summary>
		/// Packs MissileBlock.Index, 0 and the variant into a block value; data 0 to 3 gives the
		/// four variants named in the first test.
		/// </summary>
		private static int Missile(int data)
		{
			return Terrain.MakeBlockValue(MissileBlock.Index, 0, data);
		}

		private static string LastMessage(World world)
		{
			return world.Player.FindComponent<ComponentGui>().Messages.LastOrDefault();
		}

		private static System.Collections.Generic.List<(int X, int Y, int Z, float Pressure, bool IsIncendiary)> Explosions(World world)
		{
			return world.Project.FindSubsystem<SubsystemExplosions>(true).Explosions;
		}

		[Fact]
		public void EachVariantHasItsNameLooksAndDrawing()
		{
			World world = WorldTests.NewWorld();
			Block block = BlocksManager.Blocks[MissileBlock.Index];
			Assert.Equal(new[] { "小牛b导弹", "反飞行导弹", "mk83伪核弹", "导弹发射装置" }, Enumerable.Range(0, 4).Select(d => block.GetDisplayName(world.SubsystemTerrain, Missile(d))));
			Assert.Equal("不说是导弹我还以为是飞船呢", block.GetDescription(Missile(1)));
			Assert.Equal(Enumerable.Range(0, 4).Select(Missile), block.GetCreativeValues());
			Assert.Equal(new[] { 0.0125f, 0.0085f, 0.0215f, 0.85f }, Enumerable.Range(0, 4).Select(d => block.GetIconViewScale(Missile(d), null)));
			Assert.Equal(0.5f, block.GetIconViewOffset(Launcher, null).Y);
			Assert.Equal(0f, block.GetIconViewOffset(Missile(0), null).Y);
			PrimitivesRenderer3D renderer = new PrimitivesRenderer3D();
			Matrix matrix = Matrix.Identity;
			foreach (int value in new[] { Missile(0), Missile(2), Launcher })
			{
				// Every draw gets size 1.5, yet the recorded strings show size 6 for the Missile
				// mesh and size 3 for the launcher's Plate mesh.
				block.DrawBlock(renderer, value, Color.White, 1.5f, ref matrix, null);
			}
			Assert.Equal(new[] { "mesh Missile texture 小牛b导弹P size 6", "mesh Missile texture mk83伪核弹P size 6", "mesh Plate texture 导弹发射装置P size 3" }, renderer.Draws);
		}

		[Fact]
		public void TheLauncherStoresOneTargetPerPlayer()
		{
			World world = WorldTests.NewWorld();
			MissileBlockBehavior behavior = world.Project.FindSubsystem<MissileBlockBehavior>(true);
			world.Inventory.AddSlotItems(0, Missile(0), 1);
			// Using a missile item does not set a target.
			Assert.False(world.Use(0, 20, 199, 20));
			Assert.Empty(behavior.missileDatas);
			world.Inventory.AddSlotItems(1, Launcher, 1);
			Assert.True(world.Use(1, 20, 199, 20));
			// The stored point is the one the message reports, not the raw arguments: 20 becomes
			// 17 and 30 becomes 24, while Y stays 199.
			Assert.Equal("坐标设置成功\n(坐标: X:17 Y:199 Z:17)", LastMessage(world));
			Assert.True(world.Use(1, 30, 199, 30));
			Assert.Equal("坐标设置成功\n(原坐标: X:17 Y:199 Z:17)\n(现坐标: X:24 Y:199 Z:24)", LastMessage(world));
			// A second use replaces the player's target instead of adding one, and the message
			// shows both the old and the new point.
			MissileBlockBehavior.MissileData target = Assert.Single(behavior.missileDatas);
			Assert.Equal((24, 199, 24), (target.Point.X, target.Point.Y, target.Point.Z));
			Assert.Same(world.Player.FindComponent<ComponentPlayer>(), target.Player);
		}

		[Fact]
		public void TheLauncherFiresTheMissileToItsRightOverTheTarget()
		{
			World world = WorldTests.NewWorld();
			ComponentInventory inventory = world.Inventory;
			inventory.AddSlotItems(0, Launcher, 1);
			inventory.AddSlotItems(1, Missile(1), 3);
			// Another player's target, stored first, neither fires nor takes this player's missile.
			world.Project.FindSubsystem<MissileBlockBehavior>(true).missileDatas.Add(new MissileBlockBehavior.MissileData { Player = new ComponentPlayer() });
			world.Edit(0);
			// Without a target of its own, the player gets the empty-coordinate error and no
			// missile is used.
			Assert.Equal("*错误* 空坐标 *错误*", LastMessage(world));
			Assert.Equal(3, inventory.GetSlotCount(1));

			world.Use(0, 30, 199, 30);
			world.Edit(0);
			Assert.Equal("发射成功", LastMessage(world));
			// Firing takes one missile from slot 1, the slot right of the launcher in slot 0.
			Assert.Equal(2, inventory.GetSlotCount(1));
			Projectile projectile = Assert.Single(world.Project.FindSubsystem<SubsystemProjectiles>(true).Projectiles);
			Assert.Equal(Missile(1), projectile.Value);
			// The missile starts at the target's X and Z but at height 450, far above its Y of
			// 199.
			Assert.Equal((24f, 450f, 24f), (projectile.Position.X, projectile.Position.Y, projectile.Position.Z));

			inventory.AddSlotItems(3, Launcher, 1);
			inventory.AddSlotItems(4, Launcher, 1);
			world.Edit(3);
			// The slot right of slot 3 holds another launcher, not ammunition, so firing fails and
			// slot 4 is left as it was.
			Assert.Equal("请在装置右边装备弹药\n(导弹)", LastMessage(world));
			Assert.Equal(1, inventory.GetSlotCount(4));
		}

		[Fact]
		public void MissilesGetTheirTrailWhenThrownOrInTheNextUpdateWithTheFireSoundOnce()
		{
			World world = WorldTests.NewWorld();
			Projectile thrown = world.Throw(Missile(0));
			// A thrown variant 0 missile gets a size 38 trail at once, but variant 2 gets none.
			Assert.Equal(38f, thrown.TrailParticleSystem.Size);
			Assert.Equal(ProjectileStoppedAction.Disappear, thrown.ProjectileStoppedAction);
			Assert.Null(world.Throw(Missile(2)).TrailParticleSystem);

			SubsystemProjectiles projectiles = world.Project.FindSubsystem<SubsystemProjectiles>(true);
			// Projectiles added straight to the subsystem get their trail only during the update
			// frames, and the one at height 450 gets it too.
			Projectile near = projectiles.AddProjectile(Missile(1), world.Eye + new Vector3(10f, 0f, 0f), Vector3.Zero, Vector3.Zero, null);
			Projectile far = projectiles.AddProjectile(Missile(1), new Vector3(8f, 450f, 8f), Vector3.Zero, Vector3.Zero, null);
			world.Frame(0.1f);
			world.Frame(0.1f);
			Assert.Equal(25.5f, near.TrailParticleSystem.Size);
			Assert.NotNull(far.TrailParticleSystem);
			Assert.Equal(ProjectileStoppedAction.Disappear, far.ProjectileStoppedAction);
			// Two missiles over two frames give exactly one sound.
			var sound = Assert.Single(world.Project.FindSubsystem<SubsystemAudio>(true).Sounds);
			Assert.Equal(("Audio/Fire", 200f), (sound.Name, sound.Position.Y));
		}

		[Fact]
		public void LandingMissilesExplodeByTheirVariant()
		{
			World world = WorldTests.NewWorld();
			world.Throw(Missile(0));
			world.Throw(Launcher);
			// Both projectiles land, but only the missile explodes.
			Assert.Equal(2, world.Land().Count);
			var blast = Assert.Single(Explosions(world));
			Assert.Equal((8, 200, 8, 75000f), (blast.X, blast.Y, blast.Z, blast.Pressure));
			// The missile disappears on landing, so the launcher's projectile is the only one
			// left.
			Assert.Single(world.Project.FindSubsystem<SubsystemProjectiles>(true).Projectiles);

			world = WorldTests.NewWorld();
			world.Throw(Missile(1));
			world.Land();
			float pressure = 8750.543f;
			// Variant 1 gives a centre blast at 5 × p, then 2 × p blasts 28 away along +X, +Z, −X
			// and −Z and 15 along +Y and −Y, in that order.
			Assert.Equal(new[] { (8, 200, 8, 5 * pressure), (36, 200, 8, 2 * pressure), (8, 200, 36, 2 * pressure), (-20, 200, 8, 2 * pressure), (8, 200, -20, 2 * pressure), (8, 215, 8, 2 * pressure), (8, 185, 8, 2 * pressure) }, Explosions(world).Select(x => (x.X, x.Y, x.Z, x.Pressure)));

			world = WorldTests.NewWorld();
			// A body 30 blocks east of the landing point at x 8.
			world.Project.FindSubsystem<SubsystemBodies>(true).Bodies.Add(new ComponentBody { Position = new Vector3(38f, 200f, 8f) });
			world.Throw(Missile(2));
			world.Land();
			blast = Assert.Single(Explosions(world));
			Assert.Equal((8, 60000f), (blast.X, blast.Pressure));
			// Variant 2 explodes once on landing, and nothing more follows within 0.8 seconds.
			world.Wait(0.8);
			Assert.Single(Explosions(world));
			world.Wait(3.6);
			// By 4.4 seconds, five waves have followed. The first adds 30000 and 600 at the
			// landing point, and each later wave k, from 2 to 5, adds k × 30000 and k × 600 there
			// and k × 600 at the body's x of 38.
			Assert.Equal(new[] { (8, 30000f), (8, 600f), (8, 60000f), (8, 1200f), (38, 1200f), (8, 90000f), (8, 1800f), (38, 1800f), (8, 120000f), (8, 2400f), (38, 2400f), (8, 150000f), (8, 3000f), (38, 3000f) }, Explosions(world).Skip(1).Select(x => (x.X, (float)System.Math.Round(x.Pressure))));
		}
	}
}
