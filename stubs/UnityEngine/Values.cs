// Stand-in for the game engine (UnityEngine): its value types, with real vector and rotation maths,
// holding only the members that src/ and its host call.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero => new Vector2(0, 0);
		public float sqrMagnitude => x * x + y * y;
		public float magnitude => MathF.Sqrt(sqrMagnitude);
		/// <summary>
		/// Any length above zero is normalized here, whereas Unity returns zero for lengths up to
		/// 1e-5.
		/// </summary>
		public Vector2 normalized => magnitude > 0 ? this / magnitude : zero;

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator *(float d, Vector2 a) => a * d;
		public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
		/// <summary>
		/// This compares each component exactly; Unity's operator treats vectors with a tiny
		/// difference as equal, so values that differ only by rounding compare unequal here.
		/// </summary>
		public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
		public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);

		/// <summary>
		/// The unsigned angle between two directions, 0 to 180 degrees.
		/// </summary>
		public static float Angle(Vector2 from, Vector2 to)
		{
			float lengths = from.magnitude * to.magnitude;
			return lengths == 0 ? 0 : MathF.Acos(Math.Clamp((from.x * to.x + from.y * to.y) / lengths, -1, 1)) * Mathf.Rad2Deg;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => MathF.Sqrt(sqrMagnitude);
		/// <summary>
		/// As with Vector2, tiny lengths are normalized here rather than giving zero as Unity does.
		/// </summary>
		public Vector3 normalized => magnitude > 0 ? this / magnitude : new Vector3();

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		/// <summary>
		/// This is exact too, unlike Unity's approximate equality.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		/// <summary>
		/// Turns z degrees about z, then x about x, then y about y.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			float half = Mathf.Deg2Rad / 2;
			float cx = MathF.Cos(x * half), sx = MathF.Sin(x * half);
			float cy = MathF.Cos(y * half), sy = MathF.Sin(y * half);
			float cz = MathF.Cos(z * half), sz = MathF.Sin(z * half);
			return new Quaternion(cy * sx * cz + sy * cx * sz, sy * cx * cz - cy * sx * sz, cy * cx * sz - sy * sx * cz, cy * cx * cz + sy * sx * sz);
		}

		/// <summary>
		/// The angles that Euler takes, each in degrees from 0 to 360.
		/// </summary>
		public Vector3 eulerAngles
		{
			get
			{
				float ex = MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1));
				float ey = MathF.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
				float ez = MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 axis = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2 * Vector3.Cross(axis, v);
			return v + q.w * t + Vector3.Cross(axis, t);
		}

		private static float Degrees(float radians)
		{
			return (radians * Mathf.Rad2Deg % 360 + 360) % 360;
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180;
		public const float Rad2Deg = 180 / MathF.PI;

		public static float Cos(float f) => MathF.Cos(f);
		public static float Sin(float f) => MathF.Sin(f);
		public static float Atan2(float y, float x) => MathF.Atan2(y, x);
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red => new Color(1, 0, 0);
		public static Color white => new Color(1, 1, 1);
		public static Color magenta => new Color(1, 0, 1);
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public enum ForceMode
	{
		Force,
		Impulse,
		Acceleration,
		VelocityChange
	}

	public enum TextureFormat
	{
		RGB24
	}

	/// <summary>
	/// Marks a private field that the scene file sets.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}
}
