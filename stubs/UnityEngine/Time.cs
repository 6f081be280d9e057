// Stands in for UnityEngine.Time, Screen and Mathf.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Game time, advanced by EngineLoop one frame step (1/30 s) a frame.
    /// </summary>
    public static class Time
    {
        internal static double dTime;
        internal static double dFixedTime;
        internal static bool bInFixedUpdate;

        public static float fixedDeltaTime { get { return 0.02f; } }

        // Inside FixedUpdate the fixed step, as in Unity.
        public static float deltaTime { get { return bInFixedUpdate ? fixedDeltaTime : EngineLoop.FRAME_STEP; } }

        public static float time { get { return (float)dTime; } }

        /// <summary>
        /// Unity gives real elapsed time here, unaffected by time scale; this stub returns the
        /// stepped game time, the same value as time.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)dTime; } }
    }

    /// <summary>
    /// The screen is 960 x 640.
    /// </summary>
    public static class Screen
    {
        /// <summary>
        /// Fixed size in this stub, unlike Unity, which reports the actual window or display size.
        /// </summary>
        public static int width { get { return 960; } }
        public static int height { get { return 640; } }
    }

    /// <summary>
    /// Float maths.
    /// </summary>
    public static class Mathf
    {
        public const float PI = 3.14159265f;

        public static float Cos(float f)
        {
            return (float)Math.Cos(f);
        }

        public static float Ceil(float f)
        {
            return (float)Math.Ceiling(f);
        }

        public static float Sin(float f)
        {
            return (float)Math.Sin(f);
        }

        public static float Min(float a, float b)
        {
            return Math.Min(a, b);
        }

        public static int Min(int a, int b)
        {
            return Math.Min(a, b);
        }

        public static float Max(float a, float b)
        {
            return Math.Max(a, b);
        }

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static float Sqrt(float f)
        {
            return (float)Math.Sqrt(f);
        }

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : (value > max ? max : value);
        }
    }
}
