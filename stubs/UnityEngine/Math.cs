// A stand-in for the Unity engine: the value types and small static helpers that the scripts call.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        // equal when closer than 0.00001, as Unity compares vectors
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3();

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = target - current;
            float distance = toTarget.magnitude;
            return distance <= maxDistanceDelta || distance == 0 ? target : current + toTarget * (maxDistanceDelta / distance);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public static Quaternion identity => new Quaternion { w = 1 };

        // the turn about y, then x, that points the forward axis (0, 0, 1) along the direction
        internal static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 d = forward.normalized;
            double yaw = Math.Atan2(d.x, d.z) / 2, pitch = -Math.Asin(d.y) / 2;
            return new Quaternion
            {
                x = (float)(Math.Cos(yaw) * Math.Sin(pitch)),
                y = (float)(Math.Sin(yaw) * Math.Cos(pitch)),
                z = (float)(-Math.Sin(yaw) * Math.Sin(pitch)),
                w = (float)(Math.Cos(yaw) * Math.Cos(pitch))
            };
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color green => new Color { g = 1, a = 1 };
    }

    public static class Mathf
    {
        public static float Log10(float f) => (float)Math.Log10(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // the upper bound is excluded
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    /// <summary>
    /// This stub has only five keys, unlike Unity's KeyCode, which has many, so Play takes only
    /// these five words as key presses.
    /// </summary>
    public enum KeyCode { E, F, I, T, Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Array.IndexOf(Host.keys, key) >= 0;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => Host.QuitCalled = true;
    }

    // the editor's drawing of gizmos; no renderer here, so lines are not drawn
    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }
}
