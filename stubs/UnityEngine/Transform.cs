// Stand-in for the Unity engine (no registry serves it): Transform and the math types.
// Angles are Unity's Euler angles in degrees, kept in 0..360 (x pitch with nose down
// positive, y heading, z roll), applied z, then x, then y. A child's angles add to its parent's.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Vector3 localPos;
        Vector3 localAngles;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        // Keeps the world position and angles, as Unity does.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Vector3 a = eulerAngles;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                eulerAngles = a;
            }
        }

        public Vector3 localPosition { get => localPos; set => localPos = value; }

        public Vector3 localEulerAngles { get => localAngles; set => localAngles = Wrap(value); }

        public Vector3 position
        {
            get => parentTransform == null ? localPos : parentTransform.position + parentTransform.Rotate(localPos, false);
            set => localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Vector3 eulerAngles
        {
            // World angles are the parent's and the local angles added and wrapped, unlike Unity,
            // which composes the rotations, so results can differ when parent and child turn about
            // different axes.
            get => parentTransform == null ? localAngles : Wrap(parentTransform.eulerAngles + localAngles);
            set => localAngles = Wrap(parentTransform == null ? value : value - parentTransform.eulerAngles);
        }

        public Vector3 forward => Rotate(new Vector3(0, 0, 1), false);

        public Vector3 right => Rotate(new Vector3(1, 0, 0), false);

        public Vector3 up => Rotate(new Vector3(0, 1, 0), false);

        public Vector3 InverseTransformPoint(Vector3 point) => Rotate(point - position, true);

        internal IEnumerable<Transform> Tree()
        {
            yield return this;
            foreach (Transform child in children.ToArray())
            {
                foreach (Transform t in child.Tree())
                {
                    yield return t;
                }
            }
        }

        Vector3 Rotate(Vector3 v, bool inverse)
        {
            Vector3 a = eulerAngles * Mathf.Deg2Rad;
            if (inverse)
            {
                return Roll(Pitch(Yaw(v, -a.y), -a.x), -a.z);
            }
            return Yaw(Pitch(Roll(v, a.z), a.x), a.y);
        }

        static Vector3 Roll(Vector3 v, float r) => new Vector3(v.x * MathF.Cos(r) - v.y * MathF.Sin(r), v.x * MathF.Sin(r) + v.y * MathF.Cos(r), v.z);

        static Vector3 Pitch(Vector3 v, float r) => new Vector3(v.x, v.y * MathF.Cos(r) - v.z * MathF.Sin(r), v.y * MathF.Sin(r) + v.z * MathF.Cos(r));

        static Vector3 Yaw(Vector3 v, float r) => new Vector3(v.x * MathF.Cos(r) + v.z * MathF.Sin(r), v.y, v.z * MathF.Cos(r) - v.x * MathF.Sin(r));

        static Vector3 Wrap(Vector3 a) => new Vector3(Mathf.Repeat(a.x, 360), Mathf.Repeat(a.y, 360), Mathf.Repeat(a.z, 360));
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

        public static Vector3 zero => new Vector3(0, 0, 0);

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        // Degrees between two directions.
        public static float Angle(Vector3 from, Vector3 to)
        {
            // A zero-length vector gives a dot of 0 here and so an angle of 90, where Unity
            // returns 0.
            float dot = (from.x * to.x + from.y * to.y + from.z * to.z) / Math.Max(from.magnitude * to.magnitude, 1e-6f);
            return MathF.Acos(Math.Clamp(dot, -1.0f, 1.0f)) * Mathf.Rad2Deg;
        }

        public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
    }

    public struct Vector2
    {
        public float x;
        public float y;
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180.0f;
        public const float Rad2Deg = 180.0f / MathF.PI;

        public static float Abs(float f) => Math.Abs(f);

        public static float Min(float a, float b) => Math.Min(a, b);

        public static float Max(float a, float b) => Math.Max(a, b);

        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);

        public static float Clamp01(float value) => Math.Clamp(value, 0.0f, 1.0f);

        public static float Tan(float f) => MathF.Tan(f);

        public static float Atan2(float y, float x) => MathF.Atan2(y, x);

        public static int FloorToInt(float f) => (int)MathF.Floor(f);

        public static float Repeat(float t, float length) => t - MathF.Floor(t / length) * length;

        public static float MoveTowards(float current, float target, float maxDelta) => Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;

        // Shortest difference between two angles, -180..180.
        public static float DeltaAngle(float current, float target)
        {
            float delta = Repeat(target - current, 360.0f);
            return delta > 180.0f ? delta - 360.0f : delta;
        }

        public static float LerpAngle(float a, float b, float t) => a + DeltaAngle(a, b) * Clamp01(t);
    }

    public static class Time
    {
        /// <summary>
        /// In this stub the step is fixed and settable, and time is never advanced, unlike Unity,
        /// where both are read-only and time grows each frame.
        /// </summary>
        public static float deltaTime = 0.02f;
        public static float time;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        /// <summary>
        /// NextDouble never returns 1, whereas Unity's value can be 1.
        /// </summary>
        public static float value => (float)random.NextDouble();

        public static void InitState(int seed) => random = new System.Random(seed);
    }
}
