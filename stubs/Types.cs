// Stand-in for the Unity engine API that the scripts in src/ call: values, time, input, random
// numbers, the log, coroutine waits and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {
    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public static Vector2 up => new(0, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y);

        public void Normalize() {
            float length = magnitude;
            this = length > 0 ? new Vector2(x / length, y / length) : new Vector2(0, 0);
        }

        public static Vector2 operator *(Vector2 v, float d) => new(v.x * d, v.y * d);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new(0, 0, 0);
        public static Vector3 one => new(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public record struct Vector3Int(int x, int y, int z);

    /// <summary>Holds the Euler angles it was made from.</summary>
    public struct Quaternion {
        public Vector3 eulerAngles;
        public static Quaternion identity => new();
        public static Quaternion Euler(float x, float y, float z) => new() { eulerAngles = new Vector3(x, y, z) };
    }

    public struct Matrix4x4 {
        public Vector3 position, scale;
        public Quaternion rotation;
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => new() { position = pos, rotation = q, scale = s };
    }

    public struct Color {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black => new(0, 0, 0, 1);
        public static Color white => new(1, 1, 1, 1);
        public static Color red => new(1, 0, 0, 1);
        public static Color operator +(Color x, Color y) => new(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
        public static Color operator -(Color x, Color y) => new(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public struct Color32 {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c) => new(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public static class Time {
        /// <summary>
        /// This stub fixes deltaTime at one sixtieth of a second, so every frame counts as the same
        /// length; in Unity it is measured each frame.
        /// </summary>
        public static float deltaTime => 1 / 60f;
    }

    public enum KeyCode { Space, LeftArrow, RightArrow }

    public static class Input {
        static readonly HashSet<KeyCode> held = new();
        internal static readonly HashSet<KeyCode> up = new();

        public static bool GetKey(KeyCode key) => held.Contains(key);

        /// <summary>True on the frame after the key is let go.</summary>
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        /// <summary>The start's hand on the keyboard: holds or lets go of a key.</summary>
        public static void Hold(KeyCode key, bool down) {
            if (down) held.Add(key);
            else if (held.Remove(key)) up.Add(key);
        }
    }

    public static class Random {
        static readonly System.Random numbers = new();

        /// <summary>max is exclusive.</summary>
        public static int Range(int min, int max) => numbers.Next(min, max);
    }

    public static class Debug {
        /// <summary>
        /// Writes to standard output, which Play.Run captures; Unity's Debug.Log goes to the editor
        /// console and player log.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    /// <summary>There is no time scale here, so real time is the clock.</summary>
    public class WaitForSecondsRealtime : WaitForSeconds {
        /// <summary>
        /// Derives from WaitForSeconds in this stub; in Unity it is a CustomYieldInstruction, not a
        /// WaitForSeconds.
        /// </summary>
        public WaitForSecondsRealtime(float time) : base(time) { }
    }

    public class ScriptableObject : Object { }

    public class HeaderAttribute : Attribute {
        /// <summary>
        /// The text is dropped here, as is the tooltip below; Unity's attributes keep it in a
        /// public header or tooltip field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    public class TooltipAttribute : Attribute {
        public TooltipAttribute(string tooltip) { }
    }

    public class SerializeField : Attribute { }
}
