// Stands in for UnityEngine.GameObject, Component, Behaviour, MonoBehaviour, Transform, Camera and Light.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A scene object holding components; it lives in EngineLoop until destroyed.
    /// </summary>
    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        public string tag { get; set; }
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            transform = AddComponent<Transform>();
            EngineLoop.AddObject(this);
        }

        // Unity 4's shortcut to the attached Camera.
        public Camera camera { get { return GetComponent<Camera>(); } }

        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in EngineLoop.Objects())
            {
                if (go.tag == tag)
                    return go;
            }
            return null;
        }

        /// <summary>
        /// Creates the component on this object and runs its Awake at once.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            Component.pendingOwner = this;
            T c = (T)Activator.CreateInstance(typeof(T), true);
            Component.pendingOwner = null;
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
                EngineLoop.Send(mb, "Awake");
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.IsDestroyed)
                    return t;
            }
            return null;
        }

        /// <summary>
        /// Calls the method of that name (any access) on every MonoBehaviour of this object.
        /// </summary>
        public void SendMessage(string methodName)
        {
            bool bReceived = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.IsDestroyed)
                    bReceived |= EngineLoop.Send(mb, methodName);
            }
            if (!bReceived)
                Console.Error.WriteLine("SendMessage " + methodName + " has no receiver!");
        }

        internal override void OnDestroyed()
        {
            base.OnDestroyed();
            foreach (Component c in components)
                c.OnDestroyed();
        }
    }

    /// <summary>
    /// A part of a GameObject.
    /// </summary>
    public class Component : Object
    {
        [ThreadStatic]
        internal static GameObject pendingOwner;

        // Set before the subclass constructor runs, as the engine does.
        public GameObject gameObject { get; internal set; }

        public Component()
        {
            gameObject = pendingOwner;
        }

        public Transform transform { get { return gameObject.transform; } }

        internal override bool IsDestroyed
        {
            get { return bDestroyed || (gameObject != null && gameObject.bDestroyed); }
        }
    }

    /// <summary>
    /// A component that can be switched off.
    /// </summary>
    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>
    /// A scripted component: the engine calls Awake, Start, FixedUpdate, Update, LateUpdate,
    /// OnGUI and OnApplicationQuit on it by name, and steps its coroutines.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool bStarted;
        internal int iGuiDepth;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            EngineLoop.StartRoutine(this, routine);
            return new Coroutine();
        }
    }

    /// <summary>
    /// What StartCoroutine returns.
    /// </summary>
    public class Coroutine
    {
    }

    /// <summary>
    /// Position and rotation (Euler degrees, applied Z, then X, then Y) in world space.
    /// </summary>
    public class Transform : Component
    {
        private Vector3 euler;

        public Vector3 position { get; set; }

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Vector3 eulerAngles
        {
            get { return euler; }
            set { euler = value; }
        }

        public Vector3 forward { get { return TransformDirection(new Vector3(0, 0, 1)); } }

        public Vector3 TransformDirection(Vector3 direction)
        {
            double d = Math.PI / 180;
            double cx = Math.Cos(euler.x * d), sx = Math.Sin(euler.x * d);
            double cy = Math.Cos(euler.y * d), sy = Math.Sin(euler.y * d);
            double cz = Math.Cos(euler.z * d), sz = Math.Sin(euler.z * d);
            // Z
            double x = direction.x * cz - direction.y * sz;
            double y = direction.x * sz + direction.y * cz;
            double z = direction.z;
            // X
            double y2 = y * cx - z * sx;
            double z2 = y * sx + z * cx;
            // Y
            double x3 = x * cy + z2 * sy;
            double z3 = -x * sy + z2 * cy;
            return new Vector3((float)x3, (float)y2, (float)z3);
        }
    }

    /// <summary>
    /// A camera; its settings are only kept.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; }
        public float farClipPlane { get; set; }
    }

    /// <summary>
    /// A scene light; nothing is lit.
    /// </summary>
    public class Light : Behaviour
    {
    }
}
