/*
 * Drives SubsystemSeasonBehavior through the test World's clock, where a day is 300 seconds of
 * TotalElapsedGameTime and a season lasts Cycle days. The tests follow how the season is derived,
 * how each new day's temperature reaches every terrain column and the label, how the button and
 * SeasonEditDialog report, move or resize seasons, how Cycle is saved, and how harvested water
 * depends on a column's temperature. Creative worlds show the label, and survival worlds hide it.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
	public class SeasonTests
	{
		private static SubsystemSeasonBehavior SeasonOf(World world)
		{
			return world.Project.FindSubsystem<SubsystemSeasonBehavior>(true);
		}

		private static void AssertAllColumns(World world, int temperature)
		{
			// Reads the chunks held in the terrain updater's parameters, and i / 16 and i % 16
			// walk all 256 columns of each.
			foreach (TerrainChunk chunk in world.SubsystemTerrain.TerrainUpdater.m_updateParameters.Chunks)
			{
				Assert.All(Enumerable.Range(0, 256), i => Assert.Equal(temperature, chunk.GetTemperature(i / 16, i % 16)));
			}
		}

		[Fact]
		public void EachNewDayWritesTheSeasonsTemperatureIntoTheTerrainAndTheLabel()
		{
			World world = WorldTests.NewWorld(GameMode.Creative, 16);
			SubsystemSeasonBehavior season = SeasonOf(world);
			// Six seconds into day 0, the first day's update has run; the world opens in summer,
			// day 1 of 16.
			world.Wait(6);
			Assert.True(season.m_seasonLabel.IsVisible);
			Assert.InRange(season.Temperature, 12, 13);
			Assert.Equal($"Actual temporada:verano; Número de días en esta temporada:1/16;temperatura media:{season.Temperature}", season.m_seasonLabel.Text);
			AssertAllColumns(world, season.Temperature);
			// The first day's temperature is written without invalidating any chunk, unlike the
			// later season change.
			Assert.All(world.SubsystemTerrain.Terrain.Chunks, c => Assert.Equal(TerrainChunkState.Valid, c.State));

			// Brings the total to 5100 seconds, day 17; with days 0 to 15 as summer, this is
			// autumn's second day, shown as 2/16.
			world.Wait(16 * 300 + 300 - 6);
			Assert.Equal(Season.Autumn, season.Season);
			Assert.InRange(season.Temperature, 5, 7);
			Assert.Contains("otoño; Número de días en esta temporada:2/16;", season.m_seasonLabel.Text);
			AssertAllColumns(world, season.Temperature);
			// This later day leaves every chunk marked InvalidLight.
			Assert.All(world.SubsystemTerrain.Terrain.Chunks, c => Assert.Equal(TerrainChunkState.InvalidLight, c.State));
			TerrainChunk chunk = world.CreateChunk(5, 5);
			// A chunk created afterwards starts with the current temperature.
			Assert.Equal(season.Temperature, chunk.GetTemperature(15, 15));

			world = WorldTests.NewWorld(GameMode.Survival);
			world.Wait(1);
			Assert.False(SeasonOf(world).m_seasonLabel.IsVisible);
		}

		[Fact]
		public void TheSeasonButtonOpensTheDialogOnTheFirstDaysThenReportsOrMovesTheSeason()
		{
			World world = WorldTests.NewWorld(GameMode.Survival, 40);
			SubsystemSeasonBehavior season = SeasonOf(world);
			world.Click(season.m_seasonButton);
			// On day 0 of a survival world, the button opens the dialog.
			Assert.IsType<SeasonEditDialog>(Assert.Single(DialogsManager.Dialogs));

			world = WorldTests.NewWorld(GameMode.Survival, 40);
			// 12010 seconds is day 40, the first day of autumn when the cycle is 40, and the
			// button now only reports the season.
			world.Wait(12010);
			world.Click(SeasonOf(world).m_seasonButton);
			Assert.Empty(DialogsManager.Dialogs);
			Assert.Equal("Actual temporada:otoño ; Número de días en esta temporada:1/40", world.Player.FindComponent<ComponentGui>().Messages.Last());

			world = WorldTests.NewWorld(GameMode.Creative);
			season = SeasonOf(world);
			world.Wait(700);
			// In creative on day 2, the button moves the season on to autumn and says so.
			world.Click(season.m_seasonButton);
			Assert.Equal(Season.Autumn, season.Season);
			Assert.Equal("Temporada cambiada aotoño", world.Player.FindComponent<ComponentGui>().Messages.Last());
		}

		[Fact]
		public void TheDialogSetsTheSeasonLengthWhichIsSavedAndLoaded()
		{
			World world = WorldTests.NewWorld(GameMode.Creative);
			SubsystemSeasonBehavior season = SeasonOf(world);
			world.Click(season.m_seasonButton);
			SeasonEditDialog dialog = (SeasonEditDialog)DialogsManager.Dialogs.Single();
			Assert.Equal(16f, dialog.m_seasonSlider.Value);
			dialog.m_seasonSlider.Value = 40f;
			world.Click(dialog.m_okButton);
			Assert.Empty(DialogsManager.Dialogs);
			// OK applies 40 at once, and the label shows it without waiting for a new day.
			Assert.Equal(40, season.Cycle);
			Assert.Contains("1/40;", season.m_seasonLabel.Text);

			TemplatesDatabase.ValuesDictionary saved = new TemplatesDatabase.ValuesDictionary();
			season.Save(saved);
			// The cycle is saved under SeasonCycle, and a world built from that value starts with
			// it, while a default world has 16.
			world = WorldTests.NewWorld(GameMode.Creative, saved.GetValue<int>("SeasonCycle"));
			Assert.Equal(40, SeasonOf(world).Cycle);
			Assert.Equal(16, SeasonOf(WorldTests.NewWorld()).Cycle);
		}

		[Fact]
		public void TheDialogClampsTheSliderToEightToSixtyFour()
		{
			World world = WorldTests.NewWorld();
			SubsystemSeasonBehavior season = SeasonOf(world);
			world.Click(season.m_seasonButton);
			SeasonEditDialog dialog = (SeasonEditDialog)DialogsManager.Dialogs.Single();
			Assert.Equal((8f, 64f, 8f), (dialog.m_seasonSlider.MinValue, dialog.m_seasonSlider.MaxValue, dialog.m_seasonSlider.Granularity));
			dialog.m_seasonSlider.Value = 70f;
			world.Frame(0.1f);
			// After a frame, a value of 70 shows as 64, and 3 is applied as 8, so both ends are
			// clamped.
			Assert.Equal("64", dialog.m_seasonSlider.Text);
			dialog.m_seasonSlider.Value = 3f;
			world.Click(dialog.m_okButton);
			Assert.Equal(8, season.Cycle);
		}

		[Fact]
		public void TheSeasonFollowsTheDayTheCycleTheOffsetAndTheStartingMode()
		{
			World world = WorldTests.NewWorld(GameMode.Survival, 16);
			SubsystemSeasonBehavior season = SeasonOf(world);
			SubsystemGameInfo gameInfo = world.GameInfo;
			Assert.Equal(Season.Summer, season.Season);
			gameInfo.TotalElapsedGameTime = 15.9 * 300;
			Assert.Equal(Season.Summer, season.Season);
			gameInfo.TotalElapsedGameTime = 16 * 300;
			Assert.Equal(Season.Autumn, season.Season);
			gameInfo.TotalElapsedGameTime = 48 * 300;
			// The expected seasons fit index = (day / Cycle + Offset + 2 for Third) mod 4, in the
			// order summer, autumn, winter, spring. Day 48 with cycle 16 gives 3, spring; Offset 1
			// gives summer; Third gives 6 mod 4, winter; cycle 48 gives 1 + 1 + 2 = 4, summer.
			Assert.Equal(Season.Spring, season.Season);
			season.Offset = 1;
			Assert.Equal(Season.Summer, season.Season);
			gameInfo.WorldSettings.StartingPositionMode = StartingPositionMode.Third;
			Assert.Equal(Season.Winter, season.Season);
			season.Cycle = 48;
			Assert.Equal(Season.Summer, season.Season);
		}

		[Fact]
		public void HarvestedWaterAboveEightyIsIceWhereFrozenAndNothingWhereNot()
		{
			World world = WorldTests.NewWorld(GameMode.Survival, 16, StartingPositionMode.Third);
			// Water above height 80 gives 62 in a world started in Third and 0 in one started in
			// First, while at 60 it gives 18.
			Assert.Equal(62, world.Harvest(5, 120, 5).Value);
			world = WorldTests.NewWorld(GameMode.Survival, 16, StartingPositionMode.First);
			Assert.Equal(0, world.Harvest(5, 120, 5).Value);
			Assert.Equal(18, world.Harvest(5, 60, 5).Value);

			TerrainChunk chunk = world.SubsystemTerrain.Terrain.GetChunkAtCell(5, 5);
			// A column temperature of 2 turns water at 81 into 62 but not at 80, and 3 gives 0
			// again.
			chunk.SetTemperatureFast(5, 5, 2);
			Assert.Equal(62, world.Harvest(5, 81, 5).Value);
			Assert.Equal(18, world.Harvest(5, 80, 5).Value);
			chunk.SetTemperatureFast(5, 5, 3);
			Assert.Equal(0, world.Harvest(5, 81, 5).Value);
		}

		[Fact]
		public void APlayerAddedAgainKeepsOneLabelAndOneButton()
		{
			World world = WorldTests.NewWorld();
			// Adding the player again must not duplicate the season label or button.
			world.Respawn();
			ContainerWidget gui = world.Player.FindComponent<ComponentPlayer>().GuiWidget;
			Assert.Single(gui.Children.OfType<LabelWidget>());
			Assert.Single(gui.Children.Find<StackPanelWidget>("MoreContents", true).Children.OfType<BitmapButtonWidget>());
		}
	}
}
