// Plain stand-in for the Unity engine, which is not rebuilt: the vector, rotation and number types the
// game's scripts call.
namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 back { get { return new Vector3(0, 0, -1); } }

		/// <summary>
		/// In this stub an index other than 0 or 1 reads or writes z, unlike Unity, which throws
		/// for an index outside 0 to 2.
		/// </summary>
		public float this[int index] {
			get { return index == 0 ? x : index == 1 ? y : z; }
			set { if (index == 0) x = value; else if (index == 1) y = value; else z = value; }
		}

		public float magnitude { get { return (float)System.Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			float distance = Distance(current, target);
			if (distance <= maxDistanceDelta || distance == 0) return target;
			return current + (target - current) * (maxDistanceDelta / distance);
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		/// <summary>
		/// Degrees, applied as Unity does: about z, then x, then y.
		/// </summary>
		public static Quaternion Euler(Vector3 euler) {
			return Axis(0, 1, 0, euler.y) * Axis(1, 0, 0, euler.x) * Axis(0, 0, 1, euler.z);
		}

		static Quaternion Axis(float ax, float ay, float az, float degrees) {
			float half = degrees * Mathf.PI / 360f;
			float s = (float)System.Math.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, (float)System.Math.Cos(half));
		}

		/// <summary>
		/// Turns +z to face forward with the world's up kept up; a zero vector gives identity.
		/// </summary>
		public static Quaternion LookRotation(Vector3 forward) {
			float length = forward.magnitude;
			if (length < 1e-6f) return identity;
			float pitch = -(float)System.Math.Asin(forward.y / length) * 180f / Mathf.PI;
			float yaw = (float)System.Math.Atan2(forward.x, forward.z) * 180f / Mathf.PI;
			return Euler(new Vector3(pitch, yaw, 0));
		}

		internal static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		static Quaternion Mix(Quaternion a, Quaternion b, float ta, float tb) {
			Quaternion q = new Quaternion(a.x * ta + b.x * tb, a.y * ta + b.y * tb, a.z * ta + b.z * tb, a.w * ta + b.w * tb);
			float length = (float)System.Math.Sqrt(Dot(q, q));
			return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
			t = Mathf.Clamp01(t);
			return Mix(a, b, 1 - t, Dot(a, b) < 0 ? -t : t);
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
			t = Mathf.Clamp01(t);
			float dot = Dot(a, b), sign = dot < 0 ? -1 : 1;
			dot = System.Math.Abs(dot);
			if (dot > 0.9995f) return Lerp(a, b, t);
			double angle = System.Math.Acos(dot), sin = System.Math.Sin(angle);
			return Mix(a, b, (float)(System.Math.Sin((1 - t) * angle) / sin), sign * (float)(System.Math.Sin(t * angle) / sin));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Cross(u, v) * 2;
			return v + t * q.w + Cross(u, t);
		}

		static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public bool Contains(Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
		public bool Contains(Vector3 point) { return Contains(new Vector2(point.x, point.y)); }
	}

	public static class Mathf {
		public const float PI = (float)System.Math.PI;
		public const float Infinity = float.PositiveInfinity;

		public static float Floor(float f) { return (float)System.Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)System.Math.Floor(f); }
		/// <summary>
		/// Halves go to the even number, as in Unity.
		/// </summary>
		public static float Round(float f) { return (float)System.Math.Round(f); }
		public static float Abs(float f) { return System.Math.Abs(f); }
		public static float Sin(float f) { return (float)System.Math.Sin(f); }
		public static float Clamp01(float f) { return f < 0 ? 0 : f > 1 ? 1 : f; }
	}

	public static class Random {
		static System.Random generator = new System.Random();

		/// <summary>
		/// This stub seeds System.Random, so a given seed gives a different sequence from the one
		/// Unity's generator gives for that seed.
		/// </summary>
		public static void InitState(int seed) { generator = new System.Random(seed); }

		/// <summary>
		/// Excludes max.
		/// </summary>
		public static int Range(int min, int max) { return max > min ? generator.Next(min, max) : min; }

		/// <summary>
		/// Includes max.
		/// </summary>
		public static float Range(float min, float max) { return min + (max - min) * (generator.Next(16777217) / 16777216f); }
	}
}
