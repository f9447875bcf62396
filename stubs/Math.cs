// Plain stand-in for the Unity engine: the math types and functions that the scripts call.
using System;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => new Vector2(0f, 0f);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
    }

    /// <summary>
    /// Being a record struct, == and Equals compare the three floats exactly, where Unity's == also
    /// counts two vectors a tiny distance apart as equal.
    /// </summary>
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";

        public static float Distance(Vector3 a, Vector3 b) => ((Numerics.Vector3)(a - b)).Length();

        public static implicit operator Numerics.Vector3(Vector3 v) => new Numerics.Vector3(v.x, v.y, v.z);
        public static implicit operator Vector3(Numerics.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    }

    /// <summary>
    /// == compares the four components exactly, where Unity's == counts two rotations whose dot
    /// product lies within a tiny margin of 1 as equal.
    /// </summary>
    public record struct Quaternion(float x, float y, float z, float w)
    {
        const float Deg2Rad = MathF.PI / 180f;

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        /// <summary>
        /// Rotates about z, then x, then y, angles in degrees.
        /// </summary>
        public static Quaternion Euler(Vector3 euler) =>
            Numerics.Quaternion.CreateFromYawPitchRoll(euler.y * Deg2Rad, euler.x * Deg2Rad, euler.z * Deg2Rad);

        /// <summary>
        /// The angles that Euler turns back into this rotation, each from 0 to 360.
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                float pitch = MathF.Asin(Math.Clamp(-2f * (y * z - w * x), -1f, 1f));
                float yaw = MathF.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
                float roll = MathF.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
                return new Vector3(Degrees(pitch), Degrees(yaw), Degrees(roll));
            }
        }

        static float Degrees(float radians) => (radians / Deg2Rad % 360f + 360f) % 360f;

        /// <summary>
        /// Turns forward onto the given direction, with (0, 1, 0) as up.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward) => Euler(new Vector3(
            -MathF.Asin(forward.y / ((Numerics.Vector3)forward).Length()) / Deg2Rad,
            MathF.Atan2(forward.x, forward.z) / Deg2Rad, 0f));

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) =>
            Numerics.Quaternion.Lerp(a, b, Math.Clamp(t, 0f, 1f));

        public static Quaternion Inverse(Quaternion q) => Numerics.Quaternion.Inverse(q);

        public static Quaternion operator *(Quaternion a, Quaternion b) => Numerics.Quaternion.Multiply(a, b);
        public static Vector3 operator *(Quaternion q, Vector3 v) => Numerics.Vector3.Transform(v, q);

        public static implicit operator Numerics.Quaternion(Quaternion q) => new Numerics.Quaternion(q.x, q.y, q.z, q.w);
        public static implicit operator Quaternion(Numerics.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);
    }

    public record struct Rect(float x, float y, float width, float height)
    {
        public float xMin => x;
        public float xMax => x + width;
        public float yMin => y;
        public float yMax => y + height;
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);

        public static float Sign(float f) => f >= 0f ? 1f : -1f;

        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// A whole number from min up to, but not including, max.
        /// </summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }
}
