// Stand-in for the Unity engine's value types and maths (UnityEngine), which can't be had here.
namespace UnityEngine {

    public struct Vector2 {

        public float x;
        public float y;

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }

        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3 {

        public float x;
        public float y;
        public float z;

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    }

    public struct Color {

        public float r;
        public float g;
        public float b;
        public float a;

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect {

        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height) {

            this.x = x; this.y = y; this.width = width; this.height = height;
        }

        // Setting xMin keeps the right edge where it is.
        public float xMin { get { return x; } set { width += x - value; x = value; } }
        /// <summary>
        /// Get only here; Unity's Rect also lets yMin be set, keeping the top edge where it is.
        /// </summary>
        public float yMin { get { return y; } }
    }

    public static class Mathf {

        public static float Abs(float f) { return System.Math.Abs(f); }
        public static float Sin(float f) { return (float)System.Math.Sin(f); }
        public static float Min(float a, float b) { return System.Math.Min(a, b); }
        public static float Max(float a, float b) { return System.Math.Max(a, b); }
        /// <summary>
        /// Only these Mathf members exist here, with plain System.Math results.
        /// </summary>
        public static int Max(int a, int b) { return System.Math.Max(a, b); }
        public static float Floor(float f) { return (float)System.Math.Floor(f); }
        public static int FloorToInt(float f) { return (int)System.Math.Floor(f); }
        public static float Ceil(float f) { return (float)System.Math.Ceiling(f); }
        public static int CeilToInt(float f) { return (int)System.Math.Ceiling(f); }
    }

    public static class Random {

        static System.Random random = new System.Random();

        // The upper bound is excluded for whole numbers and included for floats.
        public static int Range(int min, int max) { return random.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }
}
