/*
 * Drives a seasonal cycle from the game's day count. The season comes from the day divided by
 * Cycle, shifted by Offset and the world's starting position mode, and a randomized Temperature is
 * picked from the season and the day's position within it. Load wires up subsystems and builds the
 * HUD label and button, OnEntityAdded puts them on the player's GUI, and Update recomputes the
 * temperature after a 5-second warm-up and on each day change. ChangeTemperature writes the value
 * into every chunk in the terrain updater's list and schedules a lighting downgrade, while new
 * chunks get it in OnChunkInitialized.
 */
using Engine;

namespace Game
{
	public enum Season
	{
		Spring,
		Summer,
		Autumn,
		Winter
	}

	public class SubsystemSeasonBehavior : SubsystemWaterBlockBehavior, IUpdateable
	{
		public SubsystemTimeOfDay m_subsystemTimeOfDay;

		public SubsystemGameInfo m_subsystemGameInfo;

		public SubsystemTerrain m_subsystemTerrain;

		public ComponentPlayer m_componentPlayer;

		public LabelWidget m_seasonLabel;

		public BitmapButtonWidget m_seasonButton;

		/// <summary>
		/// Days per season, restored from the "SeasonCycle" key in Load and set by the edit dialog.
		/// </summary>
		public int Cycle = 16;

		/// <summary>
		/// Added to the season index in CalculateSeason; each creative button press raises it by
		/// one, moving to the next season.
		/// </summary>
		public int Offset = 0;

		public float m_colorChangeDTime;

		public float m_initializeDTime;

		/// <summary>
		/// Recomputed on every read, so it follows the current day without caching.
		/// </summary>
		public Season Season
		{
			get { return CalculateSeason(); }
		}

		public int m_lastDay;

		public bool m_initialize;

		/// <summary>
		/// Current temperature, written uniformly into every chunk column by
		/// GenerateTemperatureParameter.
		/// </summary>
		public int Temperature;

        public void Update(float dt)
		{
            base.Update(dt);
            m_initializeDTime += dt;
			// Runs once per load, 5 seconds after the first update, so chunks loaded by then
			// receive a fresh temperature.
			if (!m_initialize && m_initializeDTime > 5f)
			{
				m_initialize = true;
				ChangeTemperature();
			}
			m_colorChangeDTime += dt;
			// Every 20 seconds all chunks are dropped back to InvalidLight so their light is
			// computed again.
			if (m_colorChangeDTime > 20f)
			{
				m_colorChangeDTime = 0f;
				m_subsystemTerrain.TerrainUpdater.DowngradeAllChunksState(TerrainChunkState.InvalidLight, false);
			}
			int nowday = (int)m_subsystemTimeOfDay.CalculateDay(m_subsystemGameInfo.TotalElapsedGameTime);
			// Load stores a masked value in m_lastDay, so this can also fire on the first update:
			// for day 20.5, 20.5 * 4096 = 83968, shifted right by 12 gives 20, masked with 15
			// gives 4, which differs from nowday 20.
			if (m_lastDay != nowday)
			{
				m_lastDay = nowday;
                base.Save(null);
                ChangeTemperature();
			}
			if (m_seasonLabel != null)
				m_seasonLabel.IsVisible = m_subsystemGameInfo.WorldSettings.GameMode == GameMode.Creative;
			if (m_seasonButton != null && m_seasonButton.IsClicked)
			{
				// The cycle length can be edited only on days 0 and 1; the dialog's handler
				// reapplies the temperature once OK is pressed.
				if (nowday <= 1)
				{
					DialogsManager.ShowDialog(null, new SeasonEditDialog(this,
						(MessageDialogButton c) =>
						{
							ChangeTemperature();
						}
					));
					return;
				}
				else
				{
					if (m_subsystemGameInfo.WorldSettings.GameMode == GameMode.Creative)
					{
						Offset++;
						ChangeTemperature();
						m_componentPlayer.ComponentGui.DisplaySmallMessage("Temporada cambiada a" + 
							GetSeasonName(this.Season), Color.LightYellow, false, true);
					}
					else
					{
						if (m_componentPlayer != null)
						{
							string text = "Actual temporada:" + GetSeasonName(this.Season) +
								" ; Número de días en esta temporada:" + 
								(nowday % Cycle + 1).ToString() + "/" + Cycle.ToString();
							m_componentPlayer.ComponentGui.DisplaySmallMessage(text, Color.LightYellow, false, true);
						}
					}
					return;
				}
			}
		}

		public override void OnChunkInitialized(TerrainChunk chunk)
		{
            base.OnChunkInitialized(chunk);
            // Two 16x8 strips together cover all 16x16 columns of the new chunk.
            GenerateTemperatureParameter(chunk, 0, 0, 16, 8);
            GenerateTemperatureParameter(chunk, 0, 8, 16, 16);
        }

        public override void Load(TemplatesDatabase.ValuesDictionary valuesDictionary)
		{
            base.Load(valuesDictionary);
            m_subsystemTerrain = Project.FindSubsystem<SubsystemTerrain>();
            m_subsystemTimeOfDay = Project.FindSubsystem<SubsystemTimeOfDay>();
            m_subsystemGameInfo = Project.FindSubsystem<SubsystemGameInfo>();
            m_colorChangeDTime = 0f;
            m_initializeDTime = 0f;
            m_lastDay = (int)(m_subsystemTimeOfDay.CalculateDay(m_subsystemGameInfo.TotalElapsedGameTime) * 4096.0) >> 12 & 15;
            m_initialize = false;
            Cycle = valuesDictionary.ContainsKey("SeasonCycle") ? valuesDictionary.GetValue<int>("SeasonCycle") : 16;
            Temperature = CalculateTemperature();
            m_seasonLabel = new LabelWidget();
            m_seasonLabel.FontScale = 0.7f;
            m_seasonLabel.Margin = new Vector2(80f, 0f);
            m_seasonLabel.Color = Color.LightYellow;
            m_seasonButton = new BitmapButtonWidget();
            m_seasonButton.Size = new Vector2(68f, 64f);
            m_seasonButton.NormalSubtexture = ContentManager.Get<Subtexture>("Textures/SeasonButton1");
            m_seasonButton.ClickedSubtexture = ContentManager.Get<Subtexture>("Textures/SeasonButton2");
        }

        public override void OnEntityAdded(GameEntitySystem.Entity entity)
		{
            base.OnEntityAdded(entity);
            if (entity.FindComponent<ComponentPlayer>()!= null)
            {
                m_componentPlayer = entity.FindComponent<ComponentPlayer>();
                if (m_componentPlayer.GuiWidget.Children.Find<StackPanelWidget>("MoreContents", true).Children.Contains(m_seasonButton))
                {
                    m_componentPlayer.GuiWidget.Children.Remove(m_seasonLabel);
                    m_componentPlayer.GuiWidget.Children.Find<StackPanelWidget>("MoreContents", true).Children.Remove(m_seasonButton);
                }
                m_componentPlayer.GuiWidget.Children.Add(m_seasonLabel);
                m_componentPlayer.GuiWidget.Children.Find<StackPanelWidget>("MoreContents", true).Children.Add(m_seasonButton);
            }
        }

        public override void OnItemHarvested(int x, int y, int z, int blockValue, ref BlockDropValue dropValue, ref int newBlockValue)
        {
            // Above height 80 the drop depends only on whether the column's seasonal temperature
            // freezes at that height: block value 62 if frozen, block value 0 otherwise; at 80 and
            // below the water behavior of the base class applies.
            if (y > 80 && SubsystemWeather.IsPlaceFrozen(base.SubsystemTerrain.Terrain.GetSeasonalTemperature(x, z), y))
            {
                dropValue.Value = Terrain.MakeBlockValue(62);
            }
            else if (y > 80 && !SubsystemWeather.IsPlaceFrozen(base.SubsystemTerrain.Terrain.GetSeasonalTemperature(x, z), y))
            {
                dropValue.Value = Terrain.MakeBlockValue(0);
            }
            else
            {
                base.OnItemHarvested(x, y, z, blockValue, ref dropValue, ref newBlockValue);
            }
        }

        public override void Save(TemplatesDatabase.ValuesDictionary valuesDictionary)
        {
            // Writes only the cycle length; Offset and Temperature are not stored by this method.
            valuesDictionary.SetValue("SeasonCycle", Cycle);
        }

        public void ChangeTemperature()
		{
			Temperature = CalculateTemperature();
            
			// Only the chunks in the terrain updater's list are rewritten; chunks added later take
			// the value in OnChunkInitialized.
			TerrainChunk[] chunks = m_subsystemTerrain.TerrainUpdater.m_updateParameters.Chunks;
			foreach (TerrainChunk chunk in chunks)
			{
                GenerateTemperatureParameter(chunk, 0, 0, 16, 8);
                GenerateTemperatureParameter(chunk, 0, 8, 16, 16);
			}
			// The light downgrade runs 3 seconds after the current frame starts, not right away.
			Time.QueueTimeDelayedExecution(Time.FrameStartTime + 3.0, delegate
			{
				m_subsystemTerrain.TerrainUpdater.DowngradeAllChunksState(TerrainChunkState.InvalidLight, false);
			});
			if (m_seasonLabel != null)
				m_seasonLabel.Text = Tips();
		}

		/// <summary>
		/// Fills the rectangle from (x1, z1) inclusive to (x2, z2) exclusive in chunk-local column
		/// coordinates.
		/// </summary>
		public void GenerateTemperatureParameter(TerrainChunk chunk, int x1, int z1, int x2, int z2)
		{
			for (int i = x1; i < x2; i++)
			{
				for (int j = z1; j < z2; j++)
				{
					chunk.SetTemperatureFast(i, j, Temperature);
				}
			}
		}

		public int CalculateTemperature()
		{
			var random = new Random();
			// Fallback of 8 is used only if no branch below matches seasonProgress.
			int temperature = 8;
			int dayInSeason = (int)m_subsystemTimeOfDay.CalculateDay(m_subsystemGameInfo.TotalElapsedGameTime);
			dayInSeason %= Cycle;
			// Scales the day within the season to 0–8: with Cycle 16, day 20 gives 20 % 16 = 4 and
			// 4 / 15 * 8 ≈ 2.13, which falls in the second band of each season.
			float seasonProgress = (float)dayInSeason / (Cycle - 1) * 8f;
			Season season = CalculateSeason();
			if (season == Season.Spring)
			{
				if (seasonProgress == 0f)
					temperature = random.Int(6, 7);
				else if (seasonProgress > 0f && seasonProgress < 4f)
					temperature = random.Int(8, 9);
				else if (seasonProgress >= 4f && seasonProgress < 7f)
					temperature = random.Int(10, 11);
				else if (seasonProgress >= 7f && seasonProgress <= 8f)
					temperature = random.Int(11, 12);
			}
			else if (season == Season.Summer)
			{
				if (seasonProgress == 0f)
					temperature = random.Int(12, 13);
				else if (seasonProgress > 0f && seasonProgress < 4f)
					temperature = random.Int(13, 14);
				else if (seasonProgress >= 4f && seasonProgress < 7f)
					temperature = random.Int(14, 15);
				else if (seasonProgress >= 7f && seasonProgress < 8f)
					temperature = random.Int(11, 13);
				else if (seasonProgress == 8f)
					temperature = random.Int(9, 10);
			}
			else if (season == Season.Autumn)
			{
				if (seasonProgress == 0f)
					temperature = random.Int(7, 8);
				else if (seasonProgress > 0f && seasonProgress < 8f)
					temperature = random.Int(5, 7);
				else if (seasonProgress == 8f)
					temperature = random.Int(4, 5);
			}
			else if (season == Season.Winter)
			{
				if (seasonProgress == 0f)
					temperature = random.Int(2, 3);
				else if (seasonProgress > 0f && seasonProgress < 4f)
					temperature = random.Int(1, 2);
				else if (seasonProgress >= 4f && seasonProgress < 7f)
					temperature = random.Int(0, 1);
				else if (seasonProgress >= 7f && seasonProgress < 8f)
					temperature = random.Int(2, 3);
				else if (seasonProgress == 8f)
					temperature = random.Int(4, 5);
			}
			return temperature;
		}

		public Season CalculateSeason()
		{
			Season season = Season.Spring;
			int day = (int)m_subsystemTimeOfDay.CalculateDay(m_subsystemGameInfo.TotalElapsedGameTime);
			// With Cycle 16, Offset 0 and starting position mode 0, day 20 gives (20 / 16) % 4 =
			// 1, then (1 + 0 + 1 + 0) % 4 = 2, which is Autumn; day 0 maps to Summer because of
			// the added 1.
			int seasonIndex = ((day / Cycle) % 4);
			seasonIndex = (1 + Offset + seasonIndex + (int)m_subsystemGameInfo.WorldSettings.StartingPositionMode) % 4;
			switch (seasonIndex)
			{
			case 0:
				season = Season.Spring;
				break;
			case 1:
				season = Season.Summer;
				break;
			case 2:
				season = Season.Autumn;
				break;
			case 3:
				season = Season.Winter;
				break;
			}
			return season;
		}

		public string GetSeasonName(Season season)
		{
			string text = string.Empty;
			// Any value outside the four cases returns an empty string.
			switch (season)
			{
			case Season.Spring:
				text = "primavera";
				break;
			case Season.Summer:
				text = "verano";
				break;
			case Season.Autumn:
				text = "otoño";
				break;
			case Season.Winter:
				text = "invierno";
				break;
			}
			return text;
		}

		public string Tips()
		{
			// Same day-in-season format as the message in Update, with the current temperature
			// appended.
			int day = (int)m_subsystemTimeOfDay.CalculateDay(m_subsystemGameInfo.TotalElapsedGameTime);
			return "Actual temporada:" + GetSeasonName(Season)
				+ "; Número de días en esta temporada:" + (day % Cycle + 1).ToString() + "/" + Cycle.ToString()
				+ ";temperatura media:" + Temperature.ToString();
		}
	}
}
