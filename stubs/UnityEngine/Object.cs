// Stand-in for the Unity engine, not the engine: objects, components, the hierarchy and the life cycle,
// written from the calls the scripts in src/ make.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal readonly int id = ++lastId;
        internal bool destroyed;
        string objectName = "";
        public virtual string name { get => objectName; set => objectName = value; }

        static bool Dead(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && Dead(this);
        public override int GetHashCode() => id;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (!Dead(obj)) EngineLoop.endOfFrame.Add(obj);
        }

        /// <summary>Takes effect after t seconds of scaled time.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (!Dead(obj)) EngineLoop.timed.Add(new EngineLoop.Timed { obj = obj, left = t });
        }

        public static GameObject Instantiate(GameObject original) => EngineLoop.Clone(original, null, false, null, null);
        public static GameObject Instantiate(GameObject original, Transform parent) => EngineLoop.Clone(original, parent, false, null, null);
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => EngineLoop.Clone(original, null, true, position, rotation);
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent) => EngineLoop.Clone(original, parent, true, position, rotation);

        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool asset;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; internal set; }
        public GameObject gameObject => this;

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            EngineLoop.objects.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal bool InScene
        {
            get
            {
                Transform t = transform;
                while (t.parent != null) t = t.parent;
                return !t.gameObject.asset && !destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            if (value)
            {
                EngineLoop.Wake(this);
            }
            else
            {
                foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>(true)) mb.StopAllCoroutines();
                foreach (AudioSource a in GetComponentsInChildren<AudioSource>(true)) a.awake = false;
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform)) transform.SwapTo(new RectTransform());
                return transform;
            }
            var c = (Component)Activator.CreateInstance(type);
            Attach(c);
            EngineLoop.Fill(c);
            EngineLoop.Wake(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        /// <summary>Itself first, then its active children depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>(false);
            return found.Length > 0 ? found[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject g, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            list.AddRange(g.GetComponents<T>());
            foreach (Transform child in g.transform.children.ToArray()) Collect(child.gameObject, list, includeInactive);
        }

        /// <summary>Finds an active object by name anywhere in the scene.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in EngineLoop.SceneObjects())
                if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject g in EngineLoop.SceneObjects())
                if (g.tag == tag && g.activeInHierarchy) list.Add(g);
            return list.ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                m_Enabled = value;
                Switched();
            }
        }
        public bool isActiveAndEnabled => m_Enabled && gameObject.activeInHierarchy;

        /// <summary>Told when the behaviour is switched on or off.</summary>
        internal virtual void Switched() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>Runs the routine to its first yield now; the engine resumes it after each frame's Updates.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            EngineLoop.routines.Add(c);
            c.Step();
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in EngineLoop.routines)
                if (c.owner == (object)this) c.done = true;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int resumeFrame;
        internal double scaledAt = double.MinValue;
        internal double realAt = double.MinValue;
        internal Coroutine inner;

        internal bool Due => !done && EngineLoop.frame >= resumeFrame && Time.timeDouble >= scaledAt
            && Time.realtimeDouble >= realAt && (inner == null || inner.done);

        internal void Step()
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                done = true;
                return;
            }
            resumeFrame = EngineLoop.frame + 1;
            scaledAt = realAt = double.MinValue;
            inner = null;
            switch (routine.Current)
            {
                case WaitForSeconds w:
                    scaledAt = Time.timeDouble + w.seconds;
                    break;
                case WaitForSecondsRealtime w:
                    realAt = Time.realtimeDouble + w.waitTime;
                    break;
                case Coroutine c:
                    inner = c;
                    break;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition
                : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition);
            set
            {
                if (parentTransform == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 local = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
                Vector3 s = parentTransform.lossyScale;
                localPosition = new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
            }
        }

        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 up => rotation * Vector3.up;

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
            }
            EngineLoop.Wake(gameObject);
        }

        /// <summary>Finds a direct child by name, active or not.</summary>
        public Transform Find(string n)
        {
            foreach (Transform child in children)
                if (child.name == n) return child;
            return null;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        internal void SwapTo(Transform t)
        {
            t.localPosition = localPosition;
            t.localRotation = localRotation;
            t.localScale = localScale;
            t.parentTransform = parentTransform;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(this)] = t;
            t.children.AddRange(children);
            foreach (Transform child in children) child.parentTransform = t;
            children.Clear();
            GameObject g = gameObject;
            g.components[g.components.IndexOf(this)] = t;
            t.gameObject = g;
            g.transform = t;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>Kept as the local position's x and y (anchors at the parent's centre).</summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + (e is TargetInvocationException t ? t.InnerException : e));
    }

    public static class Application
    {
        /// <summary>Ends the host's run: EngineLoop.quit turns true.</summary>
        public static void Quit() => EngineLoop.quit = true;
    }
}
