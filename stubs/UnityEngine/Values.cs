// Stand-in for the Unity engine's value types, not the engine itself: vectors, turns about z,
// colours and rectangles, with the arithmetic that the scripts use.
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

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

        public override string ToString() => "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ")";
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

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 operator *(float d, Vector3 a) => a * d;

        // Equal within 1e-5, as the engine compares.
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            Vector3 dif = a - b;
            return dif.x * dif.x + dif.y * dif.y + dif.z * dif.z < 1e-10f;
        }

        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public override bool Equals(object other) => other is Vector3 v && this == v;

        public override int GetHashCode() => HashCode.Combine(x, y, z);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

        public void Normalize()
        {
            float magnitude = (float)Math.Sqrt(x * x + y * y + z * z);
            this = magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3(0, 0, 0);
        }

        public override string ToString() => "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ", " + z.ToString("0.00") + ")";
    }

    /// <summary>
    /// A turn about z only, held as its euler angles.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        // Turns the short way round from a toward b.
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            float turn = ((b.eulerAngles.z - a.eulerAngles.z) % 360 + 540) % 360 - 180;
            // Keeps only the z turn and sets x and y to 0, whereas Unity's Quaternion.Lerp blends
            // the full rotation.
            return new Quaternion { eulerAngles = new Vector3(0, 0, a.eulerAngles.z + turn * Math.Clamp(t, 0f, 1f)) };
        }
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

        public static Color Lerp(Color from, Color to, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }

        public override string ToString() => "RGBA(" + r.ToString("0.000") + ", " + g.ToString("0.000") + ", " + b.ToString("0.000") + ", " + a.ToString("0.000") + ")";
    }

    public struct Rect
    {
        public float width;
        public float height;
    }
}
