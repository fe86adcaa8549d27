// Stand-in for the Unity engine's player loop: scene objects, the lifecycle messages, the frame
// loop on a virtual clock, coroutines, Invoke, SendMessage, Instantiate, Destroy and scene loads.
// The host (example/) registers scene builders, feeds input and steps the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The length of one frame in seconds; also the fixed step.</summary>
        public const float FrameStep = 0.02f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<MonoBehaviour, string>> invokeNames = new List<KeyValuePair<MonoBehaviour, string>>();
        static readonly List<double> invokeTimes = new List<double>();
        static readonly List<KeyValuePair<Object, double>> timedDestroys = new List<KeyValuePair<Object, double>>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly List<KeyValuePair<Animator, string>> animEvents = new List<KeyValuePair<Animator, string>>();
        static string pendingScene;
        static bool building;
        static double time, fixedTime, realTime;

        /// <summary>Every line the log printed, and the exceptions that scripts threw.</summary>
        public static readonly List<string> Log = new List<string>();
        public static readonly List<string> Errors = new List<string>();
        /// <summary>What the stand-ins recorded: sounds played, URLs opened, GUILayout labels.</summary>
        public static readonly List<string> Sounds = new List<string>();
        public static readonly List<string> Urls = new List<string>();
        public static readonly List<string> GuiLabels = new List<string>();
        public static Action<string> Print = Console.WriteLine;
        public static string CurrentScene { get; private set; }

        public static void RegisterScene(string name, Action builder) { builders[name] = builder; }

        /// <summary>Clears the world, the clock and the recordings, for a new run.</summary>
        public static void Reset()
        {
            ClearWorld();
            Log.Clear(); Errors.Clear(); Sounds.Clear(); Urls.Clear(); GuiLabels.Clear();
            pendingScene = null; time = fixedTime = realTime = 0;
            Time.frameCount = 0; Time.timeScale = 1f; Time.deltaTime = 0;
            // Every reset seeds Random with 1, so runs repeat the same numbers, unlike Unity,
            // which seeds it differently at each start.
            Random.InitState(1);
            Input.Clear();
        }

        static void ClearWorld()
        {
            foreach (var go in objects.ToArray()) MarkDestroyed(go);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokeNames.Clear(); invokeTimes.Clear();
            timedDestroys.Clear(); pendingDestroys.Clear(); animEvents.Clear(); Physics.Clear();
        }

        /// <summary>Marks a host-built object as a prefab: it stays out of the scene until instantiated.</summary>
        public static GameObject Prefab(GameObject go) { go.isPrefab = true; return go; }

        public static void LoadScene(string name)
        {
            Action builder;
            if (!builders.TryGetValue(name, out builder)) { Debug.LogError("Scene '" + name + "' couldn't be loaded"); return; }
            foreach (var go in objects.Where(g => g.transform.parentT == null).ToArray()) DestroyNow(go);
            ClearWorld();
            CurrentScene = name;
            building = true;
            try { builder(); }
            finally { building = false; }
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy && !go.IsAsset) ActivateOne(go);
        }

        internal static void RequestScene(string name) { pendingScene = name; }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(g => !g.destroyed && !g.IsAsset).ToArray();
        }

        /// <summary>The scene's root objects, for the host.</summary>
        public static GameObject[] Roots()
        {
            return SceneObjects().Where(g => g.transform.parentT == null).ToArray();
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        // ---- frames ----

        public static void Run(float seconds)
        {
            int n = Math.Max(1, (int)Math.Round(seconds / FrameStep));
            for (int i = 0; i < n; i++) Step();
        }

        /// <summary>
        /// Each frame lasts exactly FrameStep of virtual time, scaled by timeScale, and
        /// realtimeSinceStartup also grows by FrameStep; in Unity, frame length and real time
        /// follow the wall clock.
        /// </summary>
        public static void Step()
        {
            Time.frameCount++;
            realTime += FrameStep;
            Time.realtimeSinceStartup = (float)realTime;
            float dt = FrameStep * Time.timeScale;
            StartPending();
            while (fixedTime + Time.fixedDeltaTime <= time + dt + 1e-6)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Time.time = (float)fixedTime;
                Each("FixedUpdate");
                Physics.StepTriggers();
                Resume(2);
                StartPending();
            }
            time += dt;
            Time.time = (float)time;
            Time.deltaTime = dt;
            StartPending();
            Each("Update");
            Resume(0);
            RunInvokes();
            Each("LateUpdate");
            GuiLabels.Clear();
            // OnGUI runs once per frame here, unlike Unity, which calls it for layout and again
            // for each GUI event.
            Each("OnGUI");
            Resume(3);
            EndOfFrame();
            Input.EndFrame();
        }

        static void StartPending()
        {
            foreach (var mb in behaviours.ToArray())
                if (!mb.started && !mb.destroyed && mb.awoken && mb.isActiveAndEnabled && !mb.go.IsAsset)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
        }

        static void Each(string message)
        {
            behaviours.RemoveAll(b => b.destroyed);
            foreach (var mb in behaviours.ToArray())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled && !mb.go.IsAsset)
                    Call(mb, message);
        }

        static void EndOfFrame()
        {
            for (int i = timedDestroys.Count - 1; i >= 0; i--)
                if (timedDestroys[i].Value <= time + 1e-6)
                {
                    pendingDestroys.Add(timedDestroys[i].Key);
                    timedDestroys.RemoveAt(i);
                }
            var list = pendingDestroys.ToArray();
            pendingDestroys.Clear();
            foreach (var o in list) DestroyNow(o);
            if (pendingScene != null)
            {
                string s = pendingScene;
                pendingScene = null;
                LoadScene(s);
            }
        }

        // ---- lifecycle ----

        internal static object Create(Type type)
        {
            object o = Activator.CreateInstance(type, true);
            InitSerialized(o, 0);
            return o;
        }

        internal static void ComponentAdded(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null) behaviours.Add(mb);
            // While a scene builder or Instantiate runs, adding a component sends no Awake;
            // LoadScene and Instantiate wake the objects afterwards. In Unity, AddComponent on an
            // active object calls Awake at once.
            if (building || c.go.IsAsset || !c.go.activeInHierarchy) return;
            Awake(c);
        }

        static void Awake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            Call(c, "Awake");
            var b = c as Behaviour;
            if (b != null && b._enabled && !c.destroyed && c.go.activeInHierarchy) Call(c, "OnEnable");
        }

        static void ActivateOne(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!c.awoken) Awake(c);
                else if (c is Behaviour && ((Behaviour)c)._enabled) Call(c, "OnEnable");
            }
        }

        static void DeactivateOne(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c.awoken && c is Behaviour && ((Behaviour)c)._enabled) Call(c, "OnDisable");
            foreach (var co in coroutines) if (co.owner.go == go) co.done = true;
        }

        static List<GameObject> Subtree(GameObject go)
        {
            var list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++)
                foreach (var t in list[i].transform.children) list.Add(t.go);
            return list;
        }

        static void ChangeHierarchy(GameObject go, Action change)
        {
            var tree = Subtree(go);
            var before = tree.Select(g => g.activeInHierarchy).ToArray();
            change();
            if (building || go.IsAsset) return;
            for (int i = 0; i < tree.Count; i++)
            {
                bool after = tree[i].activeInHierarchy;
                if (!before[i] && after) ActivateOne(tree[i]);
                else if (before[i] && !after) DeactivateOne(tree[i]);
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.active == value) return;
            ChangeHierarchy(go, () => go.active = value);
        }

        internal static void Reparent(Transform t, Transform p)
        {
            ChangeHierarchy(t.go, () =>
            {
                if (t.parentT != null) t.parentT.children.Remove(t);
                t.parentT = p;
                if (p != null) p.children.Add(t);
            });
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b._enabled == value) return;
            b._enabled = value;
            if (building || !b.awoken || b.go.IsAsset || !b.go.activeInHierarchy) return;
            Call(b, value ? "OnEnable" : "OnDisable");
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (t > 0) timedDestroys.Add(new KeyValuePair<Object, double>(obj, time + t));
            else pendingDestroys.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            var go = obj as GameObject;
            var c = obj as Component;
            if (go != null)
            {
                var tree = Subtree(go);
                if (go.activeInHierarchy && !go.IsAsset) foreach (var g in tree) DeactivateOne(g);
                foreach (var g in tree)
                    foreach (var comp in g.components.ToArray()) if (comp.awoken) Call(comp, "OnDestroy");
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
                foreach (var g in tree) MarkDestroyed(g);
            }
            else if (c != null && !(c is Transform))
            {
                var b = c as Behaviour;
                if (b != null && b._enabled && c.awoken && c.go.activeInHierarchy) Call(c, "OnDisable");
                if (c.awoken) Call(c, "OnDestroy");
                c.destroyed = true;
                c.go.components.Remove(c);
                foreach (var co in coroutines) if (co.owner == c) co.done = true;
            }
            else obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (var comp in go.components) comp.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                if (m != null) break;
            }
            methods[key] = m;
            return m;
        }

        internal static object ConvertArg(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            try { return Convert.ChangeType(value, type); } catch (Exception) { return value; }
        }

        internal static bool Call(object target, string name, object arg = null)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { ConvertArg(arg, m.GetParameters()[0].ParameterType) });
            }
            catch (TargetInvocationException e)
            {
                var inner = e.InnerException ?? e;
                string line = inner.GetType().Name + ": " + inner.Message + " (" + target.GetType().Name + "." + name + ")";
                Errors.Add(line + "\n" + inner.StackTrace);
                Debug.LogError(line);
            }
            return true;
        }

        internal static void SendMessage(GameObject go, string name, object arg, bool hasArg)
        {
            if (!go.activeInHierarchy) return;
            bool received = false;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed && Call(c, name, arg)) received = true;
            if (!received) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e)
            {
                co.done = true;
                Errors.Add(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
                Debug.LogError(e.GetType().Name + ": " + e.Message + " (coroutine of " + co.owner.GetType().Name + ")");
                return;
            }
            object y = co.routine.Current;
            co.resumeFrame = Time.frameCount + 1;
            co.waitKind = 0;
            if (y is WaitForSeconds) { co.waitKind = 1; co.resumeTime = (float)(time + ((WaitForSeconds)y).seconds); }
            else if (y is WaitForFixedUpdate) co.waitKind = 2;
            else if (y is WaitForEndOfFrame) co.waitKind = 3;
        }

        static void Resume(int kind)
        {
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed || (kind == 0 ? co.waitKind > 1 : co.waitKind != kind)) continue;
                if (kind == 0 && co.waitKind == 0 && co.resumeFrame > Time.frameCount) continue;
                if (kind == 0 && co.waitKind == 1 && (co.resumeFrame > Time.frameCount || co.resumeTime > time + 1e-6)) continue;
                Advance(co);
            }
            if (kind == 0)
            {
                var due = animEvents.ToArray();
                animEvents.Clear();
                foreach (var e in due)
                    if (e.Key != null && e.Key.go.activeInHierarchy) SendMessage(e.Key.go, e.Value, new AnimationEvent(), true);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines) if (co.owner == owner) co.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string name, float t)
        {
            invokeNames.Add(new KeyValuePair<MonoBehaviour, string>(owner, name));
            invokeTimes.Add(time + t);
        }

        static void RunInvokes()
        {
            for (int i = 0; i < invokeNames.Count; i++)
            {
                if (invokeTimes[i] > time + 1e-6 && !invokeNames[i].Key.destroyed) continue;
                var inv = invokeNames[i];
                invokeNames.RemoveAt(i); invokeTimes.RemoveAt(i); i--;
                if (!inv.Key.destroyed) Call(inv.Key, inv.Value);
            }
        }

        internal static void QueueAnimationEvent(Animator animator, string method)
        {
            animEvents.Add(new KeyValuePair<Animator, string>(animator, method));
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var clone = Instantiate(original);
            var t = clone is GameObject ? ((GameObject)clone).transform : ((Component)clone).transform;
            t.position = position;
            t.rotation = rotation;
            return clone;
        }

        internal static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var so = original as ScriptableObject;
            if (so != null)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<object, object>());
                copy.name = so.name + "(Clone)";
                Call(copy, "Awake");
                return copy;
            }
            var srcGo = original is GameObject ? (GameObject)original : ((Component)original).go;
            var map = new Dictionary<object, object>();
            bool wasBuilding = building;
            building = true;
            var clone = CloneTree(srcGo, null, map);
            building = wasBuilding;
            clone.name = srcGo.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            if (!building)
                foreach (var g in Subtree(clone))
                    if (g.activeInHierarchy) ActivateOne(g);
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.tag = src.tag; go.layer = src.layer; go.active = src.active;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            if (parent != null) { go.transform.parentT = parent; parent.children.Add(go.transform); }
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = go;
                var b = c as Behaviour;
                if (b != null) ((Behaviour)copy)._enabled = b._enabled;
                go.components.Add(copy);
                if (copy is MonoBehaviour) behaviours.Add((MonoBehaviour)copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children) CloneTree(child.go, go.transform, map);
            return go;
        }

        // ---- serialized fields ----

        static bool IsStub(Type t) { return t.Assembly == typeof(Engine).Assembly; }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (IsStub(t) || f.IsPublic || f.IsDefined(typeof(SerializeField), true)) yield return f;
                }
        }

        static bool IsPlainSerializable(Type t)
        {
            return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
                && t != typeof(string) && !IsStub(t);
        }

        static object NewPlain(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        /// <summary>As Unity's serializer does, serialized lists, arrays and [Serializable] classes are never null.</summary>
        static void InitSerialized(object o, int depth)
        {
            if (depth > 6 || IsStub(o.GetType())) return;
            foreach (var f in SerializedFields(o.GetType()))
            {
                if (f.GetValue(o) != null) continue;
                var ft = f.FieldType;
                if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                else if (IsPlainSerializable(ft)) { var v = NewPlain(ft); InitSerialized(v, depth + 1); f.SetValue(o, v); }
                else if (ft == typeof(AnimationCurve)) f.SetValue(o, new AnimationCurve());
            }
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(src.GetType()))
                f.SetValue(dst, DeepCopy(f.GetValue(src), map));
        }

        static object DeepCopy(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            object mapped;
            if (map.TryGetValue(v, out mapped)) return mapped;
            if (v is Object) return v;
            // A UnityEvent field becomes a new empty event in the copy, so its listeners are lost,
            // unlike Unity's Instantiate, which copies the persistent listeners.
            if (v is Events.UnityEventBase) return Activator.CreateInstance(v.GetType());
            var arr = v as Array;
            if (arr != null)
            {
                var copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(DeepCopy(arr.GetValue(i), map), i);
                return copy;
            }
            var t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) list.Add(DeepCopy(item, map));
                return list;
            }
            if (IsPlainSerializable(t))
            {
                var copy = NewPlain(t);
                map[v] = copy;
                for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(copy, DeepCopy(f.GetValue(v), map));
                return copy;
            }
            return v;
        }
    }
}
