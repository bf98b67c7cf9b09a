// Stand-in for the Unity engine's value types, time, screen, log, preferences and memory figures.
// Not Unity: only the members that src/ calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => default;
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => default;

        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public record struct Rect(float x, float y, float width, float height);

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color white => new Color(1, 1, 1, 1);
    }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight,
        MiddleLeft, MiddleCenter, MiddleRight,
        LowerLeft, LowerCenter, LowerRight,
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;

        public static float Min(float a, float b) => Math.Min(a, b);

        public static float Sin(float f) => MathF.Sin(f);
    }

    // The host sets the length of its frames; the engine's defaults stand here.
    public static class Time
    {
        public static float deltaTime { get; set; } = 1f / 60;

        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public static class Screen
    {
        public static int width => 960;

        public static int height => 640;
    }

    public static class Debug
    {
        // The stand-in runs as a development build.
        public static bool isDebugBuild => true;

        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static string persistentDataPath => Path.Combine(AppContext.BaseDirectory, "PersistentData");
    }

    // Kept in memory for the life of the process.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> _prefs = new Dictionary<string, string>();

        public static void SetString(string key, string value) => _prefs[key] = value;

        public static string GetString(string key, string defaultValue) => _prefs.GetValueOrDefault(key, defaultValue);

        public static void DeleteKey(string key) => _prefs.Remove(key);
    }

    public static class Profiler
    {
        public static long GetMonoUsedSize() => GC.GetTotalMemory(false);

        // The committed heap is known from the first collection on; until then it is at least what is used.
        public static long GetMonoHeapSize() => Math.Max(GC.GetGCMemoryInfo().TotalCommittedBytes, GetMonoUsedSize());

        public static long GetTotalAllocatedMemory() => Environment.WorkingSet;
    }

    public static class SystemInfo
    {
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / 1048576);
    }
}
