// A plain stand-in for the Unity engine (not Unity): vector, rotation and random maths.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			(this.x, this.y) = (x, y);
		}

		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 right => new Vector2(1, 0);
		public float magnitude => (float)Math.Sqrt(x * x + y * y);
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static bool operator ==(Vector2 a, Vector2 b) => (a - b).magnitude < 1e-5f;
		public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
		public override bool Equals(object o) => o is Vector2 v && this == v;
		/// <summary>
		/// Every vector hashes to 0 in this stub, unlike Unity, which hashes from x and y.
		/// </summary>
		public override int GetHashCode() => 0;
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;

		public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
		{
			Vector2 to = target - current;
			float distance = to.magnitude;
			return distance <= maxDistanceDelta || distance == 0 ? target : current + to * (maxDistanceDelta / distance);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			(this.x, this.y, this.z) = (x, y, z);
		}

		public static Vector3 right => new Vector3(1, 0, 0);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : new Vector3();
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			(this.x, this.y, this.z, this.w) = (x, y, z, w);
		}

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z), t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		static Quaternion Turn(float degrees, Vector3 axis)
		{
			double half = degrees * Math.PI / 360;
			Vector3 v = axis * (float)Math.Sin(half);
			return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(half));
		}

		// Turns z degrees about z, then x about x, then y about y, as Unity does.
		public static Quaternion Euler(float x, float y, float z) => Turn(y, new Vector3(0, 1, 0)) * Turn(x, new Vector3(1, 0, 0)) * Turn(z, new Vector3(0, 0, 1));

		public Vector3 eulerAngles
		{
			get
			{
				// Read off the rotation matrix of the same Z-X-Y order, each angle in 0..360.
				double r12 = 2 * (y * z - x * w), r02 = 2 * (x * z + y * w), r22 = 1 - 2 * (x * x + y * y), r10 = 2 * (x * y + z * w), r11 = 1 - 2 * (x * x + z * z);
				return new Vector3(Degrees(Math.Asin(Math.Clamp(-r12, -1, 1))), Degrees(Math.Atan2(r02, r22)), Degrees(Math.Atan2(r10, r11)));
			}
		}

		static float Degrees(double radians) => (float)((radians * 180 / Math.PI + 360) % 360);

		// Turns a toward b by the part t (0..1) of the angle between them, the short way round.
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			Quaternion d = Inverse(a) * b;
			double angle = 2 * Math.Atan2(new Vector3(d.x, d.y, d.z).magnitude, Math.Abs(d.w)) * 180 / Math.PI;
			return a * Turn((float)(Math.Clamp(t, 0, 1) * angle), new Vector3(d.x, d.y, d.z).normalized * (d.w < 0 ? -1 : 1));
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public static Color green => new Color { g = 1, a = 1 };
		public static Color yellow => new Color { r = 1, g = 0.92f, b = 0.016f, a = 1 };
	}

	public static class Mathf
	{
		public const float Rad2Deg = 57.295776f;
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
		/// <summary>
		/// The result here is always below max, while Unity's float Range can return max itself.
		/// </summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}
}
