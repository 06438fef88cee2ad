// Stand-in for the Unity engine's value types: vectors, rotations, rectangles, Mathf, Random,
// animation curves and meshes. Only the members the scripts use; it is not Unity.
namespace UnityEngine
{
    [Serializable]
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero
        {
            get { return new Vector2(0, 0); }
        }
    }

    [Serializable]
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
    }

    [Serializable]
    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float length = (float)Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            float half = angle * Mathf.PI / 360f;
            float s = (float)Math.Sin(half) / length;
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
        }

        public static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    [Serializable]
    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;

        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        /// <summary>Halves go to the even number, as in the engine.</summary>
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>Max is excluded; Min when they are equal.</summary>
        public static int Range(int min, int max)
        {
            return min >= max ? min : random.Next(min, max);
        }

        /// <summary>Both ends included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * random.Next(0, 1000001) / 1000000f;
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>Keys in time order; Evaluate interpolates linearly and holds the ends.</summary>
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField]
        private List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys)
        {
            foreach (var key in keys)
                AddKey(key.time, key.value);
        }

        /// <summary>-1, and nothing added, when a key already stands at that time.</summary>
        public int AddKey(float time, float value)
        {
            if (m_Keys.Any(k => k.time == time))
                return -1;
            int index = m_Keys.Count(k => k.time < time);
            m_Keys.Insert(index, new Keyframe(time, value));
            return index;
        }

        /// <summary>
        /// The engine evaluates each span as a Hermite curve shaped by the keys' tangents, which
        /// this Keyframe lacks; a Keyframe built from time and value has flat tangents there, so
        /// between keys this stub's straight line differs from the engine's eased result, and the
        /// two agree at the key times.
        /// </summary>
        public float Evaluate(float time)
        {
            if (m_Keys.Count == 0)
                return 0;
            if (time <= m_Keys[0].time)
                return m_Keys[0].value;
            for (int i = 1; i < m_Keys.Count; i++)
            {
                var a = m_Keys[i - 1];
                var b = m_Keys[i];
                if (time <= b.time)
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
            }
            return m_Keys[m_Keys.Count - 1].value;
        }
    }

    public class Mesh : Object
    {
        /// <summary>
        /// Plain fields here, so writing an element through mesh.vertices changes the mesh itself;
        /// the engine's Mesh properties hand out and take copies, so there a changed array has to
        /// be assigned back.
        /// </summary>
        public Vector3[] vertices;
        public Vector2[] uv;
        public int[] triangles;

        /// <summary>Reorders data for the GPU in the engine; nothing to do here.</summary>
        public void Optimize()
        {
        }
    }
}
