// Stand-in for the Unity engine, not the engine: the vector, rotation, colour and math types that
// the scripts use. A Quaternion here keeps its Euler angles, normalised to 0..360 as Unity reports
// them.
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

        public static Vector2 zero => new Vector2(0f, 0f);

        public static Vector2 one => new Vector2(1f, 1f);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);

        public static Vector3 one => new Vector3(1f, 1f, 1f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        private Vector3 euler;

        public static Quaternion identity => default;

        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion { euler = new Vector3(Normalise(x), Normalise(y), Normalise(z)) };

        /// <summary>
        /// Returns the stored angles as given, only wrapped into 0..360, so Euler(-90, 450, 0)
        /// reads back as (270, 90, 0). Unity derives the angles from the rotation itself, so it can
        /// report a different but equal triple.
        /// </summary>
        public Vector3 eulerAngles => euler;

        private static float Normalise(float angle) => ((angle % 360f) + 360f) % 360f;
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public struct Rect
    {
        public float width;
        public float xMin;
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public void Encapsulate(Bounds other)
        {
            Vector3 min = new Vector3(Math.Min(center.x - size.x / 2, other.center.x - other.size.x / 2), Math.Min(center.y - size.y / 2, other.center.y - other.size.y / 2), Math.Min(center.z - size.z / 2, other.center.z - other.size.z / 2));
            Vector3 max = new Vector3(Math.Max(center.x + size.x / 2, other.center.x + other.size.x / 2), Math.Max(center.y + size.y / 2, other.center.y + other.size.y / 2), Math.Max(center.z + size.z / 2, other.center.z + other.size.z / 2));
            center = (min + max) * 0.5f;
            size = max - min;
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;

        public static float Clamp01(float value) => Clamp(value, 0f, 1f);

        public static float Max(params float[] values)
        {
            float max = values.Length > 0 ? values[0] : 0f;
            foreach (float v in values) max = v > max ? v : max;
            return max;
        }

        public static int Max(int a, int b) => a > b ? a : b;

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        public static int FloorToInt(float f) => (int)Math.Floor(f);

        public static bool Approximately(float a, float b) =>
            Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8f);

        public static float Sin(float f) => (float)Math.Sin(f);
    }
}
