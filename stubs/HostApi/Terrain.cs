// Stands in for the host game's terrain: chunks of cells and temperatures, brushes and noise.
using System;
using System.Collections.Generic;
using System.Linq;
using Engine;

namespace Game
{
	public enum TerrainChunkState
	{
		InvalidLight,
		Valid
	}

	public class TerrainChunk
	{
		public const int Size = 16;

		public const int Height = 256;

		/// <summary>
		/// The chunk's place in chunks; Y is the z axis.
		/// </summary>
		public Point2 Coords;

		public bool IsLoaded;

		public TerrainChunkState State;

		private int[] m_cells = new int[Size * Height * Size];

		private int[] m_temperatures = new int[Size * Size];

		public TerrainChunk(int x, int z)
		{
			Coords = new Point2(x, z);
		}

		public int GetCellValue(int x, int y, int z)
		{
			return m_cells[(x * Size + z) * Height + y];
		}

		public void SetCellValue(int x, int y, int z, int value)
		{
			m_cells[(x * Size + z) * Height + y] = value;
		}

		public int GetTemperature(int x, int z)
		{
			return m_temperatures[x * Size + z];
		}

		public void SetTemperatureFast(int x, int z, int temperature)
		{
			m_temperatures[x * Size + z] = temperature;
		}
	}

	public class Terrain
	{
		private Dictionary<(int, int), TerrainChunk> m_chunks = new Dictionary<(int, int), TerrainChunk>();

		public TerrainChunk[] Chunks => m_chunks.Values.ToArray();

		/// <summary>
		/// Contents in the low 10 bits, light in the next 4, data above.
		/// </summary>
		public static int MakeBlockValue(int contents)
		{
			return contents;
		}

		public static int MakeBlockValue(int contents, int light, int data)
		{
			return contents | (light << 10) | (data << 14);
		}

		public static int ExtractContents(int value)
		{
			return value & 1023;
		}

		public static int ExtractData(int value)
		{
			return value >> 14;
		}

		public static int ToCell(float x)
		{
			return (int)MathF.Floor(x);
		}

		public void AddChunk(TerrainChunk chunk)
		{
			m_chunks[(chunk.Coords.X, chunk.Coords.Y)] = chunk;
		}

		public TerrainChunk GetChunkAtCell(int x, int z)
		{
			m_chunks.TryGetValue((x >> 4, z >> 4), out TerrainChunk chunk);
			return chunk;
		}

		/// <summary>
		/// The cell at a world position; 0 (air) outside the chunks.
		/// </summary>
		public int GetCellValue(int x, int y, int z)
		{
			TerrainChunk chunk = GetChunkAtCell(x, z);
			if (chunk == null || y < 0 || y >= TerrainChunk.Height)
			{
				return 0;
			}
			return chunk.GetCellValue(x & 15, y, z & 15);
		}

		/// <summary>
		/// The temperature that the column's chunk holds.
		/// </summary>
		public int GetSeasonalTemperature(int x, int z)
		{
			return GetChunkAtCell(x, z).GetTemperature(x & 15, z & 15);
		}
	}

	public class TerrainUpdater
	{
		public class UpdateParameters
		{
			public TerrainChunk[] Chunks = new TerrainChunk[0];
		}

		public UpdateParameters m_updateParameters = new UpdateParameters();

		public void DowngradeAllChunksState(TerrainChunkState state, bool forceGeometryRegeneration)
		{
			// In this stub forceGeometryRegeneration is ignored and only State is lowered, unlike
			// the game, where that flag makes the chunks' geometry be generated again.
			foreach (TerrainChunk chunk in m_updateParameters.Chunks)
			{
				if (chunk.State > state)
				{
					chunk.State = state;
				}
			}
		}
	}

	public class TerrainBrush
	{
		private Dictionary<(int X, int Y, int Z), int> m_cells = new Dictionary<(int, int, int), int>();

		private KeyValuePair<(int X, int Y, int Z), int>[] m_compiledCells;

		public void AddCell(int x, int y, int z, int value)
		{
			m_cells[(x, y, z)] = value;
		}

		public void AddBox(int x, int y, int z, int sizeX, int sizeY, int sizeZ, int value)
		{
			for (int i = x; i < x + sizeX; i++)
			{
				for (int j = y; j < y + sizeY; j++)
				{
					for (int k = z; k < z + sizeZ; k++)
					{
						AddCell(i, j, k, value);
					}
				}
			}
		}

		public void Compile()
		{
			m_compiledCells = m_cells.ToArray();
		}

		/// <summary>
		/// Writes each cell, offset by the world position x, y, z, that falls inside the chunk and
		/// holds onlyInValue there.
		/// </summary>
		public void PaintFastSelective(TerrainChunk chunk, int x, int y, int z, int onlyInValue)
		{
			foreach (KeyValuePair<(int X, int Y, int Z), int> cell in m_compiledCells)
			{
				int cx = x + cell.Key.X - chunk.Coords.X * TerrainChunk.Size;
				int cy = y + cell.Key.Y;
				int cz = z + cell.Key.Z - chunk.Coords.Y * TerrainChunk.Size;
				if (cx >= 0 && cx < TerrainChunk.Size && cz >= 0 && cz < TerrainChunk.Size && cy >= 0 && cy < TerrainChunk.Height && chunk.GetCellValue(cx, cy, cz) == onlyInValue)
				{
					chunk.SetCellValue(cx, cy, cz, cell.Value);
				}
			}
		}
	}

	/// <summary>
	/// The stand-in's own deterministic noise in [0, 1]: smoothed values on a hashed lattice.
	/// </summary>
	public static class SimplexNoise
	{
		public static float OctavedNoise(float x, float y, float frequency, int octaves, float frequencyStep, float amplitudeStep, bool ridged)
		{
			float sum = 0f;
			float total = 0f;
			float amplitude = 1f;
			for (int i = 0; i < octaves; i++)
			{
				float noise = Noise(x * frequency, y * frequency);
				sum += amplitude * (ridged ? 1f - MathF.Abs(2f * noise - 1f) : noise);
				total += amplitude;
				frequency *= frequencyStep;
				amplitude *= amplitudeStep;
			}
			return sum / total;
		}

		private static float Noise(float x, float y)
		{
			int ix = (int)MathF.Floor(x);
			int iy = (int)MathF.Floor(y);
			float fx = Smooth(x - ix);
			float fy = Smooth(y - iy);
			float a = Hash(ix, iy) + fx * (Hash(ix + 1, iy) - Hash(ix, iy));
			float b = Hash(ix, iy + 1) + fx * (Hash(ix + 1, iy + 1) - Hash(ix, iy + 1));
			return a + fy * (b - a);
		}

		private static float Smooth(float t)
		{
			return t * t * (3f - 2f * t);
		}

		private static float Hash(int x, int y)
		{
			uint h = (uint)(x * 374761393 + y * 668265263);
			h = (h ^ (h >> 13)) * 1274126177u;
			return (h ^ (h >> 16)) / (float)uint.MaxValue;
		}
	}
}
