// Stands in for UnityEngine.Matrix4x4 (a value type, column-vector convention: M*v).
namespace UnityEngine
{
    /// <summary>
    /// A 4x4 transform; the GUI uses it for scale and translation.
    /// </summary>
    public struct Matrix4x4
    {
        // m[row * 4 + column]; null stands for the identity so default(Matrix4x4) is usable.
        private float[] m;

        public static Matrix4x4 identity { get { return new Matrix4x4(); } }

        internal float this[int row, int col]
        {
            get { return m == null ? (row == col ? 1 : 0) : m[row * 4 + col]; }
        }

        internal static Matrix4x4 ScaleAt(float sx, float sy, float px, float py)
        {
            // T(p) * S(s) * T(-p)
            Matrix4x4 r = new Matrix4x4();
            r.m = new float[16];
            r.m[0] = sx;
            r.m[3] = px - sx * px;
            r.m[5] = sy;
            r.m[7] = py - sy * py;
            r.m[10] = 1;
            r.m[15] = 1;
            return r;
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            Matrix4x4 r = new Matrix4x4();
            r.m = new float[16];
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    float f = 0;
                    for (int k = 0; k < 4; k++)
                    {
                        f += a[i, k] * b[k, j];
                    }
                    r.m[i * 4 + j] = f;
                }
            }
            return r;
        }

        internal Vector2 MultiplyPoint(float x, float y)
        {
            return new Vector2(this[0, 0] * x + this[0, 1] * y + this[0, 3],
                               this[1, 0] * x + this[1, 1] * y + this[1, 3]);
        }
    }
}
