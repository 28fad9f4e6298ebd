// Stands in for the host game's engine: vectors, matrices, colours and frame time.
using System;
using System.Collections.Generic;

namespace Engine
{
	public struct Vector2
	{
		public float X;

		public float Y;

		public Vector2(float x, float y)
		{
			X = x;
			Y = y;
		}
	}

	public struct Vector3
	{
		public float X;

		public float Y;

		public float Z;

		public static readonly Vector3 Zero = new Vector3(0f, 0f, 0f);

		public Vector3(float x, float y, float z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public float Length()
		{
			return MathF.Sqrt(X * X + Y * Y + Z * Z);
		}

		public static Vector3 Normalize(Vector3 v)
		{
			float length = v.Length();
			return length > 0f ? (1f / length) * v : Zero;
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).Length();
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
		}

		public static Vector3 operator *(float s, Vector3 v)
		{
			return new Vector3(s * v.X, s * v.Y, s * v.Z);
		}

		public override string ToString()
		{
			return $"({X}, {Y}, {Z})";
		}
	}

	public struct Point2
	{
		public int X;

		public int Y;

		public Point2(int x, int y)
		{
			X = x;
			Y = y;
		}
	}

	public struct Point3
	{
		public int X;

		public int Y;

		public int Z;

		public Point3(int x, int y, int z)
		{
			X = x;
			Y = y;
			Z = z;
		}
	}

	public struct Ray3
	{
		public Vector3 Position;

		public Vector3 Direction;

		public Ray3(Vector3 position, Vector3 direction)
		{
			Position = position;
			Direction = direction;
		}
	}

	/// <summary>
	/// A 4x4 matrix for row vectors: the translation stands in the last row.
	/// </summary>
	public struct Matrix
	{
		/// <summary>
		/// Copies of this stub's Matrix share one array, so a write through one copy shows in all
		/// of them, and a default Matrix has a null M; the engine's Matrix instead holds its
		/// sixteen floats as its own fields.
		/// </summary>
		public float[,] M;

		public static Matrix Identity => CreateTranslation(0f, 0f, 0f);

		public static Matrix CreateTranslation(float x, float y, float z)
		{
			Matrix m = new Matrix { M = new float[4, 4] };
			for (int i = 0; i < 4; i++)
			{
				m.M[i, i] = 1f;
			}
			m.M[3, 0] = x;
			m.M[3, 1] = y;
			m.M[3, 2] = z;
			return m;
		}

		public static Matrix CreateRotationX(float radians)
		{
			return CreateRotation(1, 2, radians);
		}

		public static Matrix CreateRotationZ(float radians)
		{
			return CreateRotation(0, 1, radians);
		}

		private static Matrix CreateRotation(int a, int b, float radians)
		{
			Matrix m = Identity;
			m.M[a, a] = MathF.Cos(radians);
			m.M[a, b] = MathF.Sin(radians);
			m.M[b, a] = -MathF.Sin(radians);
			m.M[b, b] = MathF.Cos(radians);
			return m;
		}

		public static Matrix operator *(Matrix a, Matrix b)
		{
			Matrix m = new Matrix { M = new float[4, 4] };
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					for (int k = 0; k < 4; k++)
					{
						m.M[i, j] += a.M[i, k] * b.M[k, j];
					}
				}
			}
			return m;
		}
	}

	public struct Color
	{
		/// <summary>
		/// In this stub the channels are ints and there is no alpha, unlike the engine's Color,
		/// which has byte channels and an alpha.
		/// </summary>
		public int R;

		public int G;

		public int B;

		public static readonly Color White = new Color(255, 255, 255);

		public static readonly Color Red = new Color(255, 0, 0);

		public static readonly Color LightGreen = new Color(144, 238, 144);

		public static readonly Color SkyBlue = new Color(135, 206, 235);

		public static readonly Color LightYellow = new Color(255, 255, 224);

		public Color(int r, int g, int b)
		{
			R = r;
			G = g;
			B = b;
		}
	}

	public static class MathUtils
	{
		public static int Clamp(int x, int min, int max)
		{
			return Math.Min(Math.Max(x, min), max);
		}

		public static float Floor(float x)
		{
			return MathF.Floor(x);
		}

		public static float Abs(float x)
		{
			return MathF.Abs(x);
		}
	}

	public static class Time
	{
		private static List<(double Time, Action Action)> m_delayedExecutions = new List<(double, Action)>();

		/// <summary>
		/// In this stub it moves only by the dt given to BeginFrame, unlike the engine, where each
		/// frame takes it from the real clock.
		/// </summary>
		public static double FrameStartTime { get; private set; }

		/// <summary>
		/// Runs the action in the first frame whose FrameStartTime has reached time.
		/// </summary>
		public static void QueueTimeDelayedExecution(double time, Action action)
		{
			m_delayedExecutions.Add((time, action));
		}

		internal static void Reset()
		{
			FrameStartTime = 0.0;
			m_delayedExecutions.Clear();
		}

		internal static void BeginFrame(double dt)
		{
			FrameStartTime += dt;
			RunDue(m_delayedExecutions, FrameStartTime);
		}

		/// <summary>
		/// Runs and removes the queued actions whose time has come, in the order they were queued.
		/// </summary>
		internal static void RunDue(List<(double Time, Action Action)> queue, double now)
		{
			List<(double Time, Action Action)> due = queue.FindAll(e => e.Time <= now);
			queue.RemoveAll(e => e.Time <= now);
			foreach ((double Time, Action Action) execution in due)
			{
				execution.Action();
			}
		}
	}
}
