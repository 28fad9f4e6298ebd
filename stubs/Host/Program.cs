// Stands in for the host game's console: loads the mod into a World and runs one typed command a
// line from standard input, then prints what happened.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Engine;
using Engine.Graphics;
using GameEntitySystem;

namespace Game
{
	public static class Program
	{
		private static Assembly m_modAssembly = Assembly.Load("Mods");

		private static World m_world;

		private static int m_messagesShown;

		private static int m_explosionsShown;

		private static int m_soundsShown;

		private static List<Dialog> m_dialogsShown = new List<Dialog>();

		private static Dictionary<string, (string Usage, Action<string[]> Run)> m_commands = new Dictionary<string, (string, Action<string[]>)>
		{
			["world"] = ("world creative|survival [CYCLE] [START 0-2]", NewWorld),
			["wait"] = ("wait SECONDS", a => m_world.Wait(double.Parse(a[0]))),
			["gui"] = ("gui", a => PrintWidget(m_world.Player.FindComponent<ComponentPlayer>().GuiWidget, "")),
			["blocks"] = ("blocks", PrintBlocks),
			["info"] = ("info VALUE", PrintInfo),
			["temp"] = ("temp X Z", a => Console.WriteLine("temperature: " + m_world.SubsystemTerrain.Terrain.GetSeasonalTemperature(int.Parse(a[0]), int.Parse(a[1])))),
			["click"] = ("click", a => m_world.Click(Descendants(m_world.Player.FindComponent<ComponentPlayer>().GuiWidget).OfType<BitmapButtonWidget>().First())),
			["slider"] = ("slider VALUE", DragSlider),
			["ok"] = ("ok", a => m_world.Click(DialogsManager.Dialogs.Last().Children.Find<ButtonWidget>("OkButton", true))),
			["harvest"] = ("harvest X Y Z", a => PrintDrops(new[] { m_world.Harvest(int.Parse(a[0]), int.Parse(a[1]), int.Parse(a[2])) })),
			["save"] = ("save", Save),
			["respawn"] = ("respawn", a => m_world.Respawn()),
			["dig"] = ("dig VALUE [TOOLLEVEL]", a => PrintDrops(m_world.Dig(int.Parse(a[0]), a.Length > 1 ? int.Parse(a[1]) : 0))),
			["chunk"] = ("chunk CX CZ", PrintChunk),
			["draw"] = ("draw VALUE", Draw),
			["give"] = ("give SLOT VALUE COUNT", a => m_world.Inventory.AddSlotItems(int.Parse(a[0]), int.Parse(a[1]), int.Parse(a[2]))),
			["use"] = ("use SLOT X Y Z", a => Console.WriteLine("used: " + m_world.Use(int.Parse(a[0]), int.Parse(a[1]), int.Parse(a[2]), int.Parse(a[3])))),
			["edit"] = ("edit SLOT", Edit),
			["throw"] = ("throw VALUE", a => Console.WriteLine("thrown: " + Describe(m_world.Throw(int.Parse(a[0]))))),
			["land"] = ("land", Land),
		};

		public static void Main()
		{
			Run("world survival");
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length > 0 && !line.StartsWith("#"))
				{
					Console.WriteLine("> " + line);
					Run(line);
				}
			}
		}

		private static void Run(string line)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (!m_commands.TryGetValue(words[0], out (string Usage, Action<string[]> Run) command))
			{
				Console.WriteLine("usage: one of " + string.Join(", ", m_commands.Keys));
				return;
			}
			try
			{
				command.Run(words.Skip(1).ToArray());
			}
			catch (Exception e)
			{
				Console.WriteLine($"usage: {command.Usage} ({e.Message})");
			}
			Report();
		}

		/// <summary>
		/// Prints the messages, dialogs, explosions and sounds since the last command.
		/// </summary>
		private static void Report()
		{
			List<string> messages = m_world.Player.FindComponent<ComponentGui>().Messages;
			foreach (string message in messages.Skip(m_messagesShown))
			{
				Console.WriteLine("message: " + message.Replace("\n", " "));
			}
			m_messagesShown = messages.Count;
			foreach (Dialog dialog in DialogsManager.Dialogs.Except(m_dialogsShown))
			{
				Console.WriteLine("dialog shown: " + dialog.GetType().Name);
			}
			foreach (Dialog dialog in m_dialogsShown.Except(DialogsManager.Dialogs))
			{
				Console.WriteLine("dialog hidden: " + dialog.GetType().Name);
			}
			m_dialogsShown = DialogsManager.Dialogs.ToList();
			var explosions = m_world.Project.FindSubsystem<SubsystemExplosions>(true).Explosions;
			foreach (var e in explosions.Skip(m_explosionsShown))
			{
				Console.WriteLine($"explosion: at {e.X} {e.Y} {e.Z}, pressure {e.Pressure}");
			}
			m_explosionsShown = explosions.Count;
			var sounds = m_world.Project.FindSubsystem<SubsystemAudio>(true).Sounds;
			foreach (var s in sounds.Skip(m_soundsShown))
			{
				Console.WriteLine($"sound: {s.Name} at {s.Position}, volume {s.Volume}");
			}
			m_soundsShown = sounds.Count;
		}

		private static void NewWorld(string[] args)
		{
			GameMode mode = Enum.Parse<GameMode>(args[0], true);
			int? cycle = args.Length > 1 ? int.Parse(args[1]) : null;
			int start = args.Length > 2 ? int.Parse(args[2]) : 0;
			if (!Enum.IsDefined(typeof(StartingPositionMode), start))
			{
				throw new ArgumentException("START is 0, 1 or 2");
			}
			m_world = new World(m_modAssembly, mode, cycle, (StartingPositionMode)start);
			m_messagesShown = m_explosionsShown = m_soundsShown = 0;
			m_dialogsShown.Clear();
			Console.WriteLine($"world: {mode}, saved SeasonCycle {(cycle.HasValue ? cycle.ToString() : "none")}, starting position mode {start}");
		}

		private static void PrintWidget(Widget widget, string indent)
		{
			string text = widget is LabelWidget label ? label.Text : widget is SliderWidget slider ? slider.Text : null;
			Console.WriteLine($"{indent}{widget.GetType().Name} \"{widget.Name}\"{(text != null ? " text \"" + text + "\"" : "")}{(widget.IsVisible ? "" : " hidden")}");
			if (widget is ContainerWidget container)
			{
				foreach (Widget child in container.Children)
				{
					PrintWidget(child, indent + "  ");
				}
			}
		}

		private static IEnumerable<Widget> Descendants(ContainerWidget container)
		{
			foreach (Widget child in container.Children)
			{
				yield return child;
				if (child is ContainerWidget inner)
				{
					foreach (Widget widget in Descendants(inner))
					{
						yield return widget;
					}
				}
			}
		}

		/// <summary>
		/// Drags the open dialog's slider: the value is clamped to its range and snapped to its
		/// granularity, then one frame runs.
		/// </summary>
		private static void DragSlider(string[] args)
		{
			SliderWidget slider = Descendants(DialogsManager.Dialogs.Last()).OfType<SliderWidget>().First();
			float value = Math.Clamp(float.Parse(args[0]), slider.MinValue, slider.MaxValue);
			if (slider.Granularity > 0f)
			{
				value = slider.MinValue + MathF.Round((value - slider.MinValue) / slider.Granularity) * slider.Granularity;
			}
			slider.Value = value;
			m_world.Frame(0.1f);
			Console.WriteLine($"slider: value {slider.Value}, text \"{slider.Text}\"");
		}

		private static void PrintDrops(IEnumerable<BlockDropValue> drops)
		{
			Console.WriteLine("drops: " + string.Join(" ", drops.Select(d => d.Count == 1 ? d.Value.ToString() : $"{d.Value}x{d.Count}")));
		}

		/// <summary>
		/// A new chunk there; prints the count and height range of each block other than air and
		/// the ground block.
		/// </summary>
		private static void PrintChunk(string[] args)
		{
			TerrainChunk chunk = m_world.CreateChunk(int.Parse(args[0]), int.Parse(args[1]));
			var cells = new List<(int Value, int Y)>();
			for (int i = 0; i < TerrainChunk.Size * TerrainChunk.Size * TerrainChunk.Height; i++)
			{
				int x = i / (TerrainChunk.Size * TerrainChunk.Height), z = i / TerrainChunk.Height % TerrainChunk.Size, y = i % TerrainChunk.Height;
				int value = chunk.GetCellValue(x, y, z);
				if (value != 0 && value != World.GroundBlock)
				{
					cells.Add((value, y));
				}
			}
			foreach (var group in cells.GroupBy(c => c.Value).OrderBy(g => g.Key))
			{
				Console.WriteLine($"block {group.Key}: {group.Count()} cells, heights {group.Min(c => c.Y)}-{group.Max(c => c.Y)}");
			}
		}

		private static void Draw(string[] args)
		{
			int value = int.Parse(args[0]);
			PrimitivesRenderer3D renderer = new PrimitivesRenderer3D();
			Matrix matrix = Matrix.Identity;
			BlocksManager.Blocks[Terrain.ExtractContents(value)].DrawBlock(renderer, value, Color.White, 1f, ref matrix, new DrawBlockEnvironmentData());
			Console.WriteLine("draws: " + (renderer.Draws.Count > 0 ? string.Join("; ", renderer.Draws) : "none"));
		}

		private static void Edit(string[] args)
		{
			m_world.Edit(int.Parse(args[0]));
			ComponentInventory inventory = m_world.Inventory;
			Console.WriteLine("slots: " + string.Join(" ", Enumerable.Range(0, inventory.SlotsCount).Where(i => inventory.GetSlotCount(i) > 0).Select(i => $"{i}:{inventory.GetSlotValue(i)}x{inventory.GetSlotCount(i)}")));
		}

		private static string Describe(Projectile projectile)
		{
			return $"{projectile.Value} at {projectile.Position}{(projectile.TrailParticleSystem != null ? ", trail" : "")}{(projectile.ProjectileStoppedAction == ProjectileStoppedAction.Disappear ? ", disappears on stopping" : "")}";
		}

		private static void Land(string[] args)
		{
			foreach (Projectile projectile in m_world.Land())
			{
				Console.WriteLine("landed: " + Describe(projectile));
			}
			Console.WriteLine($"projectiles left: {m_world.Project.FindSubsystem<SubsystemProjectiles>(true).Projectiles.Count}");
		}

		private static void Save(string[] args)
		{
			foreach (Subsystem subsystem in m_world.Project.Subsystems)
			{
				TemplatesDatabase.ValuesDictionary values = new TemplatesDatabase.ValuesDictionary();
				subsystem.Save(values);
				foreach (KeyValuePair<string, object> value in values)
				{
					Console.WriteLine($"saved: {subsystem.GetType().Name} {value.Key} = {value.Value}");
				}
			}
		}

		private static void PrintBlocks(string[] args)
		{
			foreach (Block block in m_world.Blocks)
			{
				Console.WriteLine($"{block.BlockIndex} {block.GetType().FullName} {block.GetDisplayName(m_world.SubsystemTerrain, Terrain.MakeBlockValue(block.BlockIndex))}");
			}
		}

		private static void PrintInfo(string[] args)
		{
			int value = int.Parse(args[0]);
			Block block = BlocksManager.Blocks[Terrain.ExtractContents(value)];
			DrawBlockEnvironmentData environment = new DrawBlockEnvironmentData();
			Console.WriteLine($"{value}: {block.GetType().FullName} \"{block.GetDisplayName(m_world.SubsystemTerrain, value)}\"");
			Console.WriteLine("description: " + block.GetDescription(value).Replace("\n", " "));
			Console.WriteLine($"icon scale {block.GetIconViewScale(value, environment)}, offset {block.GetIconViewOffset(value, environment)}");
			Console.WriteLine("creative values: " + string.Join(" ", block.GetCreativeValues()));
			if (block is ToolBlock tool)
			{
				Console.WriteLine("tool values: " + string.Join(" ", tool.ToolValues));
			}
		}
	}
}
