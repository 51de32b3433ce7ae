// Stand-in for the Unity engine (UnityEngine): Mathf, Random and Rect. Draws and plays nothing.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int i) => Math.Abs(i);

        /// <summary>Halves go to the even neighbour, as in Unity.</summary>
        public static float Round(float f) => (float)Math.Round(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);

        /// <summary>1 for zero and above, -1 below.</summary>
        public static float Sign(float f) => f >= 0 ? 1 : -1;

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static float Clamp01(float value) => Clamp(value, 0, 1);

        /// <summary>From a to b by t, t clamped to 0..1.</summary>
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        /// <summary>t bounced between 0 and length.</summary>
        public static float PingPong(float t, float length)
        {
            float period = length * 2;
            t -= (float)Math.Floor(t / period) * period;
            return length - Math.Abs(t - length);
        }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed)
        {
            rng = new System.Random(seed);
        }

        /// <summary>From min up to, but not including, max; min when max is not above it.</summary>
        public static int Range(int min, int max)
        {
            return max > min ? min + rng.Next(max - min) : min;
        }

        /// <summary>From min to max, both included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        /// <summary>From 0 to 1, both included.</summary>
        public static float value => (float)(rng.Next(0x1000001) / (double)0x1000000);
    }

    public struct Rect
    {
        public float x { get; set; }
        public float y { get; set; }
        public float width { get; set; }
        public float height { get; set; }

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }
}
