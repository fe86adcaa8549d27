// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject). Only what src/ calls; the lifecycle runs in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Objects count as null once marked destroyed, both in == and in the bool conversion. A
    /// GameObject keeps its components in a list with its Transform first, and component lookups
    /// skip destroyed entries. Creation, destruction, activation and messages go through Engine.
    /// </summary>
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] private string _name = "";

        public virtual string name { get { return _name; } set { _name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

        public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Instantiate(original, position, rotation);
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var go in Engine.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true;
        [NonSerialized] internal bool isPrefab;
        [NonSerialized] private readonly Transform _transform;
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object", new Type[0]) { }

        /// <summary>RectTransform among the types takes the place of the Transform.</summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            bool rect = Array.IndexOf(types, typeof(RectTransform)) >= 0;
            _transform = (Transform)Activator.CreateInstance(rect ? typeof(RectTransform) : typeof(Transform), true);
            _transform.go = this;
            components.Add(_transform);
            Engine.Register(this);
            foreach (var t in types) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (_transform.parentT == null || _transform.parentT.go.activeInHierarchy); }
        }

        /// <summary>True for prefabs built by the host: they take part in no lifecycle.</summary>
        internal bool IsAsset
        {
            get { var t = _transform; while (t.parentT != null) t = t.parentT; return t.go.isPrefab; }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Engine.Create(type);
            c.go = this;
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default(T);
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in _transform.children.ToArray())
            {
                var found = child.go.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default(T);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = _transform; t != null; t = t.parentT)
            {
                var c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SetActive(bool value) { Engine.SetActive(this, value); }

        /// <summary>
        /// A tag that is not defined is simply unequal here, whereas Unity reports an error for it.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false); }
        public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true); }

        /// <summary>Active objects only, as in Unity.</summary>
        public static GameObject Find(string name)
        {
            // A name containing '/' is compared whole here, while Unity reads it as a path of
            // parent and child names.
            return Engine.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag gives null here (and an empty array in FindGameObjectsWithTag
            // below), whereas Unity throws for a tag that is not defined.
            return Engine.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.SceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awoken;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public bool CompareTag(string t) { return go.tag == t; }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set { Engine.SetEnabled(this, value); }
        }

        public bool isActiveAndEnabled { get { return _enabled && go.activeInHierarchy; } }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal int resumeFrame;
        internal float resumeTime;
        internal int waitKind; // 0 frame, 1 seconds, 2 fixed update, 3 end of frame
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var args = m.GetParameters().Length == 0 ? null : new[] { Engine.ConvertArg(value, m.GetParameters()[0].ParameterType) };
            return StartCoroutine((IEnumerator)m.Invoke(this, args));
        }

        public void StopAllCoroutines() { Engine.StopCoroutines(this); }

        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Engine.Create(type);
            so.name = "";
            Engine.Call(so, "Awake");
            Engine.Call(so, "OnEnable");
            return so;
        }
    }
}
