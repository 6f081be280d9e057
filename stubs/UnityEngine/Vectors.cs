// Stands in for UnityEngine.Vector2, Vector3 and Vector4 (value types).
using System;

namespace UnityEngine
{
    /// <summary>
    /// A 2D point or size.
    /// </summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    /// <summary>
    /// A 3D point or direction.
    /// </summary>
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

        public void Normalize()
        {
            float fLen = (float)Math.Sqrt(x * x + y * y + z * z);
            // Unity gives the zero vector for a (near) zero length, never NaN.
            if (fLen > 1e-5f)
            {
                x /= fLen;
                y /= fLen;
                z /= fLen;
            }
            else
            {
                x = y = z = 0;
            }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
    }

    /// <summary>
    /// A 4D vector, only as the argument of Material.SetVector.
    /// </summary>
    public struct Vector4
    {
        public float x;
        public float y;
        public float z;

        public static implicit operator Vector4(Vector3 v)
        {
            return new Vector4 { x = v.x, y = v.y, z = v.z };
        }
    }
}
