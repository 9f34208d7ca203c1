/*
 * Stand-in of the Unity engine for running the game's scripts outside it: vectors, colours, maths,
 * random numbers, logging and the plain components (physics bodies, sprites, colliders, canvases).
 * Nothing is rendered; each component shows its state as text for the host's screen.
 */
using System;
using System.Globalization;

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

        public float magnitude => (float)Math.Sqrt(x * x + y * y);

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", x, y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y)
            : this(x, y, 0f)
        {
        }

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
        }
    }

    public struct Quaternion
    {
        /// <summary>
        /// This Quaternion holds no components, so identity carries none; Unity's identity is (0,
        /// 0, 0, 1).
        /// </summary>
        public static Quaternion identity => new Quaternion();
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

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a);
        }
    }

    public static class Mathf
    {
        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static float Clamp(float value, float min, float max)
        {
            // Math.Clamp throws an ArgumentException when min is greater than max, while Unity's
            // Mathf.Clamp returns a value without throwing.
            return Math.Clamp(value, min, max);
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        // Both ends included.
        public static float Range(float min, float max)
        {
            return min + (float)(random.Next(int.MaxValue) / (double)(int.MaxValue - 1)) * (max - min);
        }

        // The upper end excluded.
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Messages go to standard output here, where the tests capture them; Unity writes them
            // to its log and console window.
            Console.WriteLine(message);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }

        public float angularVelocity { get; set; }

        public override string ToString()
        {
            return "velocity " + velocity;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        public bool flipX { get; set; }

        public override string ToString()
        {
            return "sprite " + color + (flipX ? " flipped" : "");
        }
    }

    public class Collider2D : Component
    {
    }

    public class Collision2D
    {
    }

    public class Canvas : Component
    {
    }
}
