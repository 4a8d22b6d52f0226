// Stand-in for the Unity engine (UnityEngine), not the engine itself: objects, components and the
// scene's frame loop, with only the members that the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_bDestroyed;

        public virtual string name { get; set; }

        internal virtual void Destroy()
        {
            m_bDestroyed = true;
        }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool bNullA = (object)a == null || a.m_bDestroyed;
            bool bNullB = (object)b == null || b.m_bDestroyed;
            return (bNullA || bNullB) ? bNullA && bNullB : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj != null)
            {
                obj.Destroy();
            }
        }

        // There are no scene loads to survive here.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            throw new NotSupportedException("The engine stand-in has no prefabs to copy.");
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> AllObjects = new List<GameObject>();
        internal readonly List<Component> Components = new List<Component>();

        public readonly Transform transform;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            AllObjects.Add(this);
            transform = new Transform { m_cGameObject = this };
            Components.Add(transform);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        // Awake runs at once when the object is active.
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.m_cGameObject = this;
            Components.Add(c);
            c.OnAdded();
            if (activeInHierarchy)
            {
                c.Send("Awake");
            }
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T c = GetComponent<T>();
            foreach (Transform t in transform.children)
            {
                if (c != null)
                {
                    break;
                }
                c = t.gameObject.GetComponentInChildren<T>();
            }
            return c;
        }

        // Finds active objects only.
        public static GameObject Find(string name)
        {
            return AllObjects.Find(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        internal GameObject m_cGameObject;

        public GameObject gameObject { get { return m_cGameObject; } }
        public Transform transform { get { return gameObject.transform; } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual void OnAdded()
        {
        }

        internal override void Destroy()
        {
            base.Destroy();
            gameObject.Components.Remove(this);
        }

        // Calls the script's own message method (Awake, Start, Update, ...) if it has one; what it
        // throws is logged, as the engine does.
        internal void Send(string strMessage)
        {
            MethodInfo m = GetType().GetMethod(strMessage, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                if (m != null)
                {
                    m.Invoke(this, null);
                }
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogError(ex.InnerException);
            }
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool m_bStarted;
    }

    public class Transform : Component
    {
        Transform m_cParent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        // Setting the parent keeps the local values.
        public Transform parent
        {
            get { return m_cParent; }
            set
            {
                if (m_cParent != null)
                {
                    m_cParent.children.Remove(this);
                }
                m_cParent = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
            }
        }

        public Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        // The world place is the parent's plus the local place scaled by the parent; there is no
        // rotation.
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 s = parent.lossyScale, d = value - parent.position;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        // A path such as "Front/Role" walks down the children by name.
        public Transform FindChild(string name)
        {
            Transform t = this;
            foreach (string strPart in name.Split('/'))
            {
                t = t.children.Find(c => c.name == strPart);
                if (t == null)
                {
                    break;
                }
            }
            return t;
        }
    }

    /// <summary>
    /// The host's side of the frame loop: one Frame() call is one frame.
    /// </summary>
    public static class EngineLoop
    {
        // Start runs just before a behaviour's first Update, then LateUpdate follows for all, each
        // only while its object is active in the hierarchy.
        public static void Frame()
        {
            List<MonoBehaviour> tLive = GameObject.AllObjects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.Components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in tLive)
            {
                if (b != null && b.gameObject.activeInHierarchy)
                {
                    if (!b.m_bStarted)
                    {
                        b.m_bStarted = true;
                        b.Send("Start");
                    }
                    b.Send("Update");
                }
            }
            foreach (MonoBehaviour b in tLive)
            {
                if (b != null && b.gameObject.activeInHierarchy)
                {
                    b.Send("LateUpdate");
                }
            }
            Input.EndFrame();
        }

        // Runs frames, about 60 a second, for this many seconds of real time.
        public static void Run(float fSeconds)
        {
            float fEnd = Time.time + fSeconds;
            do
            {
                Frame();
                Thread.Sleep(15);
            }
            while (Time.time < fEnd);
        }

        // Destroys the whole scene.
        public static void Clear()
        {
            foreach (GameObject o in GameObject.AllObjects)
            {
                o.m_bDestroyed = true;
                o.Components.ForEach(c => c.m_bDestroyed = true);
            }
            GameObject.AllObjects.Clear();
        }
    }
}
