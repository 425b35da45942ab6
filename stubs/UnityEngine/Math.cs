/*
 * Stand-in for the Unity engine, not the engine itself: the vectors, colours, rectangles and maths
 * the scripts use.
 */
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0, 0); } }

		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }

		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z = 0f) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up { get { return new Vector3(0, 1); } }
		public static Vector3 right { get { return new Vector3(1, 0); } }

		/// <summary>
		/// Makes the vector one unit long, or zero when it is too short to have a direction.
		/// </summary>
		public void Normalize() {
			float length = (float)Math.Sqrt(x * x + y * y + z * z);
			this = length > 1E-05f ? this * (1f / length) : new Vector3(0, 0);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a = 1f) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color blue { get { return new Color(0, 0, 1); } }
		public static Color yellow { get { return new Color(1, 1, 0); } }
		public static Color magenta { get { return new Color(1, 0, 1); } }
	}

	public struct Rect {
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector2 point) {
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}

		public bool Overlaps(Rect other) {
			return other.x < x + width && x < other.x + other.width && other.y < y + height && y < other.y + other.height;
		}
	}

	public static class Mathf {
		public const float Rad2Deg = (float)(180.0 / Math.PI);

		public static float Abs(float f) { return Math.Abs(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
	}
}
