/*
 * Gives the missile block its behaviour in play: blasts on impact, smoke trails and a fire sound,
 * and a launcher that keeps one target per player and launches missiles over it. Load must run
 * first, because it resolves the subsystems that every other member uses. Using a held launcher
 * (data 3) on terrain records or replaces the player's target in missileDatas. Editing a launcher
 * in an inventory, with a missile in the next slot, uses up that missile and spawns a projectile
 * high above the target. When a missile hits, TryExplodeBlock chooses a blast pattern by variant,
 * and Update and OnFiredAsProjectile attach smoke trails to variants 0 and 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine;
using Engine.Graphics;
using GameEntitySystem;
using TemplatesDatabase;
using Game;

namespace GaldaVik {
    public class MissileBlockBehavior : SubsystemBlockBehavior, IUpdateable {
        public Game.Random m_random = new Game.Random();
        /// <summary>
        /// OnUse adds an entry only when the player has none and otherwise replaces that player's
        /// entry, so it holds one target per player. Load does not restore it.
        /// </summary>
        public List<MissileData> missileDatas = new List<MissileData>();
        public SubsystemProjectiles m_subsystemProjectiles;
        public SubsystemTerrain m_subsystemTerrain;
        public SubsystemExplosions m_subsystemExplosions;
        public SubsystemTime time;
        public SubsystemBodies bodies;
        public SubsystemAudio audio;

        public UpdateOrder UpdateOrder => UpdateOrder.Default;

        /// <summary>
        /// Only blocks with MissileBlock.Index are routed to this behaviour.
        /// </summary>
        public override int[] HandledBlocks => new int[] { MissileBlock.Index };

        /// <summary>
        /// The blast is centred on the world item's own cell and uses its value; cellFace and
        /// componentBody are not used.
        /// </summary>
        public override bool OnHitAsProjectile(CellFace? cellFace, ComponentBody componentBody, WorldItem worldItem) {
            return TryExplodeBlock(
                Terrain.ToCell(worldItem.Position.X),
                Terrain.ToCell(worldItem.Position.Y),
                Terrain.ToCell(worldItem.Position.Z),
                worldItem.Value
            );
        }

        /// <summary>
        /// Returns false without any blast when the block's pressure is 0 or less, as for the
        /// launcher, and true otherwise. The data field picks the pattern.
        /// </summary>
        public bool TryExplodeBlock(int x, int y, int z, int value) {
            int contents = Terrain.ExtractContents(value);
            Block block = BlocksManager.Blocks[contents];
            float explosionPressure = block.GetExplosionPressure(value);
            bool explosionIncendiary = block.GetExplosionIncendiary(value);
            int data = Terrain.ExtractData(value);
            
            if (explosionPressure > 0f) {
                switch (data) {
                    // Data 1: one blast of 8750.543 × 5 ≈ 43752.7 at the impact cell, then six of
                    // 2× (≈ 17501.1) placed 28 cells out on X and Z and 15 cells up and down on Y.
                    case 1: { // Anti-air missile
                        // Explode at center
                        m_subsystemExplosions.AddExplosion(x, y, z, explosionPressure * 5f, explosionIncendiary, false);
                        
                        // Surrounding explosions
                        m_subsystemExplosions.AddExplosion(x + 28, y, z, explosionPressure * 2f, explosionIncendiary, false);
                        m_subsystemExplosions.AddExplosion(x, y, z + 28, explosionPressure * 2f, explosionIncendiary, false);
                        m_subsystemExplosions.AddExplosion(x - 28, y, z, explosionPressure * 2f, explosionIncendiary, false);
                        m_subsystemExplosions.AddExplosion(x, y, z - 28, explosionPressure * 2f, explosionIncendiary, false);
                        m_subsystemExplosions.AddExplosion(x, y + 15, z, explosionPressure * 2f, explosionIncendiary, false);
                        m_subsystemExplosions.AddExplosion(x, y - 15, z, explosionPressure * 2f, explosionIncendiary, false);
                        break;
                    }
                    // Data 2: an immediate blast of 6000 × 10 = 60000 at the impact cell, then
                    // five delayed rounds.
                    case 2: { // Pseudo-nuke
                        m_subsystemExplosions.AddExplosion(x, y, z, explosionPressure * 10f, explosionIncendiary, false);
                        
                        // Delayed chain explosions
                        for (int i = 1; i < 6; i++) {
                            // A C# for loop shares one variable across all its closures, so each
                            // delegate needs its own copy. Delay runs 1 to 5, so the rounds fire
                            // 0.85, 1.7, 2.55, 3.4 and 4.25 game-seconds later.
                            int delay = i; // Capture loop variable
                            time.QueueGameTimeDelayedExecution(
                                time.GameTime + 0.85 * delay,
                                delegate ()
                                {
                                    // Round n blasts the impact cell again at 6000 × 5n, e.g.
                                    // 90000 for round 3. It then blasts every body whose cell lies
                                    // strictly within 20n cells of the impact on each axis, at
                                    // 6000 × 0.1n, e.g. 1800 for round 3, so the reach widens each
                                    // round.
                                    m_subsystemExplosions.AddExplosion(x, y, z, explosionPressure * (5 * delay), explosionIncendiary, false);
                                    
                                    foreach (ComponentBody body in bodies.Bodies) {
                                        Vector3 bodyPosition = body.Position;
                                        Point3 gridPos = new Point3(Terrain.ToCell(bodyPosition.X), Terrain.ToCell(bodyPosition.Y), Terrain.ToCell(bodyPosition.Z));
                                        bool xRange = gridPos.X - x < 20 * delay && gridPos.X - x > -20 * delay;
                                        bool yRange = gridPos.Y - y < 20 * delay && gridPos.Y - y > -20 * delay;
                                        bool zRange = gridPos.Z - z < 20 * delay && gridPos.Z - z > -20 * delay;

                                        if (xRange && yRange && zRange) {
                                            m_subsystemExplosions.AddExplosion(
                                                gridPos.X,
                                                gridPos.Y,
                                                gridPos.Z,
                                                explosionPressure * (0.1f * delay),
                                                explosionIncendiary,
                                                false
                                            );
                                        }
                                    }
                                }
                            );
                        }
                        break;
                    }
                    // Data 0, and any other variant with positive pressure: a single blast of 15×,
                    // e.g. 5000 × 15 = 75000.
                    default: {
                        m_subsystemExplosions.AddExplosion(x, y, z, explosionPressure * 15f, explosionIncendiary, false);
                        break;
                    }
                }
                return true;
            }
            return false;
        }

        public void Update(float dt) {
            // Only missiles of data 0 or 1 that still have no trail get one here, which also
            // covers projectiles spawned by OnEditInventoryItem.
            foreach (Projectile p in m_subsystemProjectiles.Projectiles) {
                int contents = Terrain.ExtractContents(p.Value);
                int meta = Terrain.ExtractData(p.Value);
                
                if (contents == MissileBlock.Index && meta < 2 && p.TrailParticleSystem == null) {
                    float trailSize = 0f;
                    switch (meta) {
                        case 0: trailSize = 38f; break;
                        case 1: trailSize = 25.5f; break;
                        default: trailSize = 0.5f; break;
                    }
                    
                    var trail = new SmokeTrailParticleSystem(125, trailSize, float.MaxValue, Color.White);
                    m_subsystemProjectiles.AddTrail(p, Vector3.Zero, trail);
                    // The projectile is set to disappear when it stops.
                    p.ProjectileStoppedAction = ProjectileStoppedAction.Disappear;

                    // Plays the fire sound once, when the trail is attached, at each body inside
                    // the 40-cell cube around the missile. The volume falls from 1 at the missile
                    // to 0 at 20 cells, e.g. 10 cells gives 0.5.
                    foreach (ComponentBody body in bodies.Bodies) {
                        Vector3 bodyPosition = body.Position;
                        // The cube test screens bodies before the exact distance is taken. Cube
                        // corners lie up to about 34.6 cells away, and the clamp below gives them
                        // volume 0.
                        bool xRange = bodyPosition.X - p.Position.X < 20f && bodyPosition.X - p.Position.X > -20f;
                        bool yRange = bodyPosition.Y - p.Position.Y < 20f && bodyPosition.Y - p.Position.Y > -20f;
                        bool zRange = bodyPosition.Z - p.Position.Z < 20f && bodyPosition.Z - p.Position.Z > -20f;

                        if (xRange && yRange && zRange) {
                            float distance = Vector3.Distance(bodyPosition, p.Position);
                            float volume = 20f - distance >= 0f ? (20f - distance) / 20f : 0f;
                            audio.PlaySound("Audio/Fire", volume, 0f, bodyPosition, 0f, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when the edited slot holds a launcher (checked on the data field alone) and
        /// the slot to its right holds a missile of data 0 to 2. It returns false on every path.
        /// </summary>
        public override bool OnEditInventoryItem(IInventory inventory, int slotIndex, ComponentPlayer componentPlayer) {
            if (Terrain.ExtractData(inventory.GetSlotValue(slotIndex)) == 3) {
                int nextSlotContents = Terrain.ExtractContents(inventory.GetSlotValue(slotIndex + 1));
                int nextSlotData = Terrain.ExtractData(inventory.GetSlotValue(slotIndex + 1));
                
                if (nextSlotContents == MissileBlock.Index && nextSlotData < 3) {
                    // Without a stored target for this player, the missile is kept and an error
                    // message is shown.
                    if (missileDatas.Count(m => m.Player == componentPlayer) == 0) {
                        componentPlayer.ComponentGui.DisplaySmallMessage("*错误* 空坐标 *错误*", Color.Red, true, true);
                        return false;
                    }
                    
                    // The missile is taken only once this player has a stored target; other
                    // players' targets are passed over.
                    inventory.RemoveSlotItems(slotIndex + 1, 1);
                    // Launches one projectile for each entry that belongs to this player. Each
                    // starts at the stored X and Z at a fixed height of 450 with zero velocity,
                    // and the stored Y is not used. The value keeps the used missile's data, so
                    // its variant's blast follows on impact.
                    for (int i = 0; i < missileDatas.Count; i++) {
                        MissileData data = missileDatas[i];
                        if (data.Player == componentPlayer) {
                            componentPlayer.ComponentGui.DisplaySmallMessage("发射成功", Color.LightGreen, true, true);
                            m_subsystemProjectiles.AddProjectile(
                                Terrain.MakeBlockValue(MissileBlock.Index, 0, nextSlotData),
                                new Vector3(data.Point.X, 450f, data.Point.Z),
                                Vector3.Zero,
                                Vector3.Zero,
                                componentPlayer
                            );
                        }
                    }
                } else {
                    componentPlayer.ComponentGui.DisplaySmallMessage("请在装置右边装备弹药\n(导弹)", Color.SkyBlue, true, true);
                }
            }
            return false;
        }

        /// <summary>
        /// Sets a target only when the held item is a launcher (data 3) and a digging raycast hits
        /// terrain; it returns true then and false otherwise.
        /// </summary>
        public override bool OnUse(Ray3 ray, ComponentMiner componentMiner) {
            int contents = Terrain.ExtractContents(componentMiner.ActiveBlockValue);
            int data = Terrain.ExtractData(componentMiner.ActiveBlockValue);
            
            TerrainRaycastResult? rayResult = componentMiner.Raycast<TerrainRaycastResult>(ray, RaycastMode.Digging, true, true, true);
            if (rayResult.HasValue) {
                CellFace cellface = rayResult.Value.CellFace;
                if (data == 3) {
                    if (missileDatas.Count(m => m.Player == componentMiner.ComponentPlayer) == 0) {
                        componentMiner.ComponentPlayer.ComponentGui.DisplaySmallMessage(
                            $"坐标设置成功\n(坐标: X:{cellface.X} Y:{cellface.Y} Z:{cellface.Z})",
                            Color.White, true, true
                        );
                        
                        // MissileData is a struct, so default gives a null player and a zero
                        // point, and both are set before the entry is added.
                        MissileData newMissile = default;
                        newMissile.Player = componentMiner.ComponentPlayer;
                        newMissile.Point = new Point3(cellface.X, cellface.Y, cellface.Z);
                        missileDatas.Add(newMissile);
                    } else {
                        // Because MissileData is a value type, the copy is changed and added again
                        // after the old entry is removed; Remove matches the first equal value.
                        // The break ends the loop before the shifted list is indexed again.
                        for (int i = 0; i < missileDatas.Count; i++) {
                            MissileData missile = missileDatas[i];
                            if (missile.Player == componentMiner.ComponentPlayer) {
                                Point3 oldPoint = missile.Point;
                                missileDatas.Remove(missile);
                                missile.Point = new Point3(cellface.X, cellface.Y, cellface.Z);
                                missileDatas.Add(missile);
                                componentMiner.ComponentPlayer.ComponentGui.DisplaySmallMessage(
                                    $"坐标设置成功\n(原坐标: X:{oldPoint.X} Y:{oldPoint.Y} Z:{oldPoint.Z})\n(现坐标: X:{cellface.X} Y:{cellface.Y} Z:{cellface.Z})",
                                    Color.White, true, true
                                );
                                break;
                            }
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Called when the block is fired as a projectile. For data 0 and 1 it attaches the same
        /// trail as Update, sets the projectile to disappear when it stops, and clears
        /// IsIncendiary.
        /// </summary>
        public override void OnFiredAsProjectile(Projectile projectile) {
            int meta = Terrain.ExtractData(projectile.Value);
            
            if (meta < 2) {
                float trailSize = 0f;
                switch (meta) {
                    case 0: trailSize = 38f; break;
                    case 1: trailSize = 25.5f; break;
                    default: trailSize = 0.5f; break;
                }
                
                var trail = new SmokeTrailParticleSystem(125, trailSize, float.MaxValue, Color.White);
                m_subsystemProjectiles.AddTrail(projectile, Vector3.Zero, trail);
                projectile.ProjectileStoppedAction = ProjectileStoppedAction.Disappear;
                projectile.IsIncendiary = false;
            }
        }

        /// <summary>
        /// Resolves every subsystem the other methods use. Passing true makes a missing subsystem
        /// an error instead of leaving the field null.
        /// </summary>
        public override void Load(ValuesDictionary valuesDictionary) {
            base.Load(valuesDictionary);
            m_subsystemProjectiles = base.Project.FindSubsystem<SubsystemProjectiles>(true);
            m_subsystemTerrain = base.Project.FindSubsystem<SubsystemTerrain>(true);
            m_subsystemExplosions = base.Project.FindSubsystem<SubsystemExplosions>(true);
            time = this.Project.FindSubsystem<SubsystemTime>(true);
            bodies = this.Project.FindSubsystem<SubsystemBodies>(true);
            audio = this.Project.FindSubsystem<SubsystemAudio>(true);
        }

        /// <summary>
        /// Pairs a player with the cell last picked with a launcher. Being a value type, an edited
        /// copy must be written back into the list.
        /// </summary>
        public struct MissileData {
            public Point3 Point;
            public ComponentPlayer Player;
        }
    }
}
