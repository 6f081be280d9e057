// Stands in for UnityEngine.Object: names, destruction and Unity's "destroyed equals null".
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null.
    /// </summary>
    public class Object
    {
        internal bool bDestroyed;

        public string name { get; set; }

        internal virtual bool IsDestroyed { get { return bDestroyed; } }

        // Deferred to the end of the frame inside a frame, at once outside one.
        public static void Destroy(Object obj)
        {
            if (!(obj is null))
                EngineLoop.Destroy(obj, false);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!(obj is null))
                EngineLoop.Destroy(obj, true);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (GameObject go in EngineLoop.Objects())
            {
                foreach (Component c in go.components)
                {
                    if (c is T t)
                        list.Add(t);
                }
            }
            return list.ToArray();
        }

        internal virtual void OnDestroyed()
        {
            bDestroyed = true;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool bANull = a is null || a.IsDestroyed;
            bool bBNull = b is null || b.IsDestroyed;
            if (bANull || bBNull)
                return bANull && bBNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
