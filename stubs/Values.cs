// Stand-in for the engine's value types: Vector2, Vector3, Quaternion, Color, Rect, Mathf and Random.
namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator + (Vector2 a, Vector2 b)
		{
			return new Vector2 (a.x + b.x, a.y + b.y);
		}

		public static implicit operator Vector3 (Vector2 v)
		{
			return new Vector3 (v.x, v.y, 0);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return Mathf.Sqrt (sqrMagnitude); } }

		public Vector3 normalized {
			get {
				float m = magnitude;
				return m > 1e-5f ? this / m : zero;
			}
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01 (t);
			return a + (b - a) * t;
		}

		public static Vector3 Scale (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z);
		}

		internal static Vector3 Cross (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator - (Vector3 a)
		{
			return new Vector3 (-a.x, -a.y, -a.z);
		}

		public static Vector3 operator * (Vector3 a, float d)
		{
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator * (float d, Vector3 a)
		{
			return a * d;
		}

		public static Vector3 operator / (Vector3 a, float d)
		{
			return new Vector3 (a.x / d, a.y / d, a.z / d);
		}

		public override string ToString ()
		{
			return string.Format (System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		static Quaternion axis (float degrees, float ax, float ay, float az)
		{
			float half = degrees * Mathf.Deg2Rad / 2, s = (float)System.Math.Sin (half);
			return new Quaternion (ax * s, ay * s, az * s, (float)System.Math.Cos (half));
		}

		/// <summary>
		/// Turns about z first, then x, then y, as the engine does.
		/// </summary>
		public static Quaternion Euler (float x, float y, float z)
		{
			return axis (y, 0, 1, 0) * axis (x, 1, 0, 0) * axis (z, 0, 0, 1);
		}

		public static Quaternion Euler (Vector3 euler)
		{
			return Euler (euler.x, euler.y, euler.z);
		}

		public Vector3 eulerAngles {
			get {
				float m12 = 2 * (y * z - w * x);
				float ex = (float)System.Math.Asin (System.Math.Clamp (-m12, -1f, 1f));
				float ey = (float)System.Math.Atan2 (2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				float ez = (float)System.Math.Atan2 (2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				return new Vector3 (degrees (ex), degrees (ey), degrees (ez));
			}
		}

		static float degrees (float radians)
		{
			float d = radians * Mathf.Rad2Deg % 360;
			return d < 0 ? d + 360 : d;
		}

		public static Quaternion Inverse (Quaternion q)
		{
			return new Quaternion (-q.x, -q.y, -q.z, q.w);
		}

		public static Quaternion LookRotation (Vector3 forward)
		{
			Vector3 f = forward.normalized;
			if (f.sqrMagnitude == 0)
				return identity;
			Vector3 r = Vector3.Cross (Vector3.up, f).normalized;
			if (r.sqrMagnitude == 0)
				r = Vector3.right;
			Vector3 u = Vector3.Cross (f, r);
			// The rotation whose columns are r, u and f.
			float trace = r.x + u.y + f.z;
			if (trace > 0) {
				float s = Mathf.Sqrt (trace + 1) * 2;
				return new Quaternion ((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
			} else if (r.x > u.y && r.x > f.z) {
				float s = Mathf.Sqrt (1 + r.x - u.y - f.z) * 2;
				return new Quaternion (s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			} else if (u.y > f.z) {
				float s = Mathf.Sqrt (1 + u.y - r.x - f.z) * 2;
				return new Quaternion ((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
			} else {
				float s = Mathf.Sqrt (1 + f.z - r.x - u.y) * 2;
				return new Quaternion ((f.x + r.z) / s, (f.y + u.z) / s, s / 4, (r.y - u.x) / s);
			}
		}

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01 (t);
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (dot < 0) {
				b = new Quaternion (-b.x, -b.y, -b.z, -b.w);
				dot = -dot;
			}
			float wa = 1 - t, wb = t;
			if (dot < 0.9995f) {
				double angle = System.Math.Acos (dot), sin = System.Math.Sin (angle);
				wa = (float)(System.Math.Sin ((1 - t) * angle) / sin);
				wb = (float)(System.Math.Sin (t * angle) / sin);
			}
			Quaternion q = new Quaternion (a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
			float n = Mathf.Sqrt (q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion (q.x / n, q.y / n, q.z / n, q.w / n);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = Vector3.Cross (u, v) * 2;
			return v + t * q.w + Vector3.Cross (u, t);
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color (float r, float g, float b) : this (r, g, b, 1)
		{
		}

		public static Color red { get { return new Color (1, 0, 0); } }
		public static Color black { get { return new Color (0, 0, 0); } }
		public static Color white { get { return new Color (1, 1, 1); } }
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		internal const float Deg2Rad = (float)(System.Math.PI / 180);
		public const float Rad2Deg = (float)(180 / System.Math.PI);

		internal static float Clamp01 (float t)
		{
			return t < 0 ? 0 : t > 1 ? 1 : t;
		}

		public static float Lerp (float a, float b, float t)
		{
			return a + (b - a) * Clamp01 (t);
		}

		public static float Abs (float f)
		{
			return System.Math.Abs (f);
		}

		public static float Sqrt (float f)
		{
			return (float)System.Math.Sqrt (f);
		}

		public static float Pow (float f, float p)
		{
			return (float)System.Math.Pow (f, p);
		}

		public static float Atan (float f)
		{
			return (float)System.Math.Atan (f);
		}
	}

	public static class Random
	{
		static readonly System.Random source = new System.Random ();

		public static float Range (float min, float max)
		{
			// NextDouble never reaches 1, so max itself never comes back; Unity's float Range
			// includes both min and max.
			return min + (float)source.NextDouble () * (max - min);
		}
	}
}
