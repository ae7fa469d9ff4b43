// Stand-in for the Unity engine's player loop (UnityEngine internals): the registry of objects,
// the lifecycle calls by name, the frame phases, coroutines, Invoke, Instantiate's deep clone and
// end-of-frame Destroy. The host drives it through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    internal static class Engine
    {
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<(GameObject obj, float time)> _pendingDestroy = new List<(GameObject, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static int _building;
        internal static readonly List<Animator> _startedAnimators = new List<Animator>();

        internal static void Register(GameObject go) => _objects.Add(go);

        internal static void Reset()
        {
            _objects.Clear();
            _pendingDestroy.Clear();
            _startedAnimators.Clear();
            _building = 0;
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (_methods.TryGetValue((type, name), out var m))
            {
                return m;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
                if (m != null)
                {
                    break;
                }
            }
            _methods[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a message method by name; errors are logged and recorded, as Unity logs them.</summary>
        internal static object CallMessage(MonoBehaviour mb, string name, object value = null)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null || !mb)
            {
                return null;
            }
            try
            {
                var args = m.GetParameters().Length == 0 ? null : new[] { value };
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        /// <summary>
        /// Unity logs a failing message and carries on; here the exception is also recorded in
        /// EngineHost.Exceptions and, when ThrowExceptions is set, rethrown with its original
        /// stack.
        /// </summary>
        internal static void Report(Exception e)
        {
            EngineHost.Exceptions.Add(e);
            Debug.LogException(e);
            if (EngineHost.ThrowExceptions)
            {
                ExceptionDispatchInfo.Capture(e).Throw();
            }
        }

        internal static void Wake(Component c)
        {
            if (c is MonoBehaviour mb && !mb._awoken && !mb._destroyed)
            {
                mb._awoken = true;
                CallMessage(mb, "Awake");
                if (mb._enabled && mb._gameObject.activeInHierarchy)
                {
                    CallMessage(mb, "OnEnable");
                }
            }
        }

        private static void Activate(GameObject go)
        {
            foreach (var c in go._components.ToList())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                if (c is Animator animator && animator._enabled)
                {
                    _startedAnimators.Add(animator);
                }
                if (c is MonoBehaviour mb && !mb._destroyed)
                {
                    if (!mb._awoken)
                    {
                        Wake(mb);
                    }
                    else if (mb._enabled)
                    {
                        CallMessage(mb, "OnEnable");
                    }
                }
            }
            foreach (var child in go.transform._children.ToList())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    Activate(child.gameObject);
                }
            }
        }

        private static void Deactivate(GameObject go)
        {
            foreach (var child in go.transform._children.ToList())
            {
                if (child.gameObject._activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
            foreach (var mb in go._components.OfType<MonoBehaviour>().ToList())
            {
                if (mb._awoken && mb._enabled)
                {
                    CallMessage(mb, "OnDisable");
                }
                mb.StopAllCoroutines();
            }
        }

        internal static void HierarchyChanged(GameObject go, bool was)
        {
            if (_building > 0 || go._destroyed)
            {
                return;
            }
            bool now = go.activeInHierarchy;
            if (!was && now)
            {
                Activate(go);
            }
            else if (was && !now)
            {
                Deactivate(go);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is Animator animator && animator._enabled && animator._gameObject.activeInHierarchy)
            {
                _startedAnimators.Add(animator);
            }
            if (b is MonoBehaviour mb && mb._awoken && mb._gameObject.activeInHierarchy)
            {
                CallMessage(mb, mb._enabled ? "OnEnable" : "OnDisable");
            }
        }

        internal static T Clone<T>(T original, Transform parent, (Vector3 pos, Quaternion rot)? pose) where T : Object
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            _building++;
            try
            {
                root = CloneObject(src, null, map);
                foreach (var pair in map.ToList())
                {
                    if (pair.Key is Component c && !(c is Transform))
                    {
                        CopyFields(c, (Component)pair.Value, map);
                    }
                }
                root.name = src.name + "(Clone)";
                if (parent != null)
                {
                    root.transform.SetParent(parent, false);
                }
                if (pose.HasValue)
                {
                    root.transform.position = pose.Value.pos;
                    root.transform.rotation = pose.Value.rot;
                }
            }
            finally
            {
                _building--;
            }
            if (root.activeInHierarchy)
            {
                Activate(root);
            }
            return (T)map[original];
        }

        private static GameObject CloneObject(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform);
            go._activeSelf = src._activeSelf;
            go.tag = src.tag;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            if (src.transform is RectTransform sr)
            {
                ((RectTransform)go.transform).sizeDelta = sr.sizeDelta;
            }
            if (parent != null)
            {
                go.transform._parent = parent;
                parent._children.Add(go.transform);
            }
            foreach (var c in src._components.Where(c => !(c is Transform) && !c._destroyed))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc._gameObject = go;
                go._components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in src.transform._children)
            {
                CloneObject(child.gameObject, go.transform, map);
            }
            return go;
        }

        /// <summary>
        /// Engine components copy their whole state; scripts copy what Unity serializes: public
        /// fields that are not [NonSerialized], and [SerializeField] private ones.
        /// </summary>
        private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            var engine = typeof(Object).Assembly;
            for (Type t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour))
                {
                    continue;
                }
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral)
                    {
                        continue;
                    }
                    // Components from the engine assembly copy every field, private ones included,
                    // so a clone also keeps runtime state that Unity would not serialize.
                    bool copy = t.Assembly == engine
                        || (f.IsPublic && !f.IsNotSerialized)
                        || f.GetCustomAttribute<SerializeField>() != null;
                    if (copy)
                    {
                        f.SetValue(dst, Remap(f.GetValue(src), map));
                    }
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array arr:
                    var copy = (Array)arr.Clone();
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(Remap(copy.GetValue(i), map), i);
                    }
                    return copy;
                // A generic list becomes a new list with remapped items; other collections, such
                // as a public Dictionary field, come out as the same instance shared by original
                // and clone, while Unity does not serialize them and leaves the clone its own
                // default.
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                    {
                        newList.Add(Remap(item, map));
                    }
                    return newList;
                default:
                    return value;
            }
        }

        internal static void ScheduleDestroy(GameObject go, float t) => _pendingDestroy.Add((go, Time.time + t));

        private static void DestroyNow(GameObject go)
        {
            if (!go)
            {
                return;
            }
            if (go.activeInHierarchy)
            {
                Deactivate(go);
            }
            foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (mb._awoken)
                {
                    CallMessage(mb, "OnDestroy");
                }
            }
            go.transform._parent?._children.Remove(go.transform);
            go.transform._parent = null;
            MarkDestroyed(go);
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (var child in go.transform._children)
            {
                MarkDestroyed(child.gameObject);
            }
            foreach (var c in go._components)
            {
                if (c is MonoBehaviour mb)
                {
                    mb.StopAllCoroutines();
                    mb._invokes.Clear();
                }
                c._destroyed = true;
            }
            go._destroyed = true;
            _objects.Remove(go);
        }

        /// <summary>Runs a coroutine to its next yield: null waits a frame, WaitForSeconds scaled time.</summary>
        internal static void Step(Coroutine co)
        {
            try
            {
                if (co._done || !co._routine.MoveNext())
                {
                    co._done = true;
                    return;
                }
                co._resumeFrame = Time.frameCount + 1;
                // Only WaitForSeconds waits longer than a frame here; any other yielded value,
                // such as a nested IEnumerator or a Coroutine, resumes next frame, whereas Unity
                // runs the nested routine and waits for it to finish.
                co._waitUntil = co._routine.Current is WaitForSeconds w ? Time.time + w._seconds : 0;
            }
            catch (Exception ex)
            {
                co._done = true;
                Report(ex);
            }
        }

        private static List<MonoBehaviour> Behaviours(bool activeOnly = true)
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in _objects.ToArray())
            {
                if (go._destroyed || (activeOnly && !go.activeInHierarchy))
                {
                    continue;
                }
                foreach (var c in go._components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb._destroyed)
                    {
                        list.Add(mb);
                    }
                }
            }
            return list;
        }

        private static void Phase(string name)
        {
            foreach (var mb in Behaviours())
            {
                if (mb._started && mb.isActiveAndEnabled && !mb._destroyed)
                {
                    CallMessage(mb, name);
                }
            }
        }

        internal static IEnumerable<T> ActiveComponents<T>() where T : Component
        {
            foreach (var go in _objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    foreach (var c in go._components.OfType<T>().ToArray())
                    {
                        yield return c;
                    }
                }
            }
        }

        internal static void Frame(float dt)
        {
            Time.Advance(dt);
            for (int pass = 0; pass < 10; pass++)
            {
                var pending = Behaviours().Where(mb => !mb._started && mb._awoken && mb.isActiveAndEnabled).ToList();
                if (pending.Count == 0)
                {
                    break;
                }
                foreach (var mb in pending)
                {
                    if (mb._started || !mb.isActiveAndEnabled || mb._destroyed)
                    {
                        continue;
                    }
                    mb._started = true;
                    if (CallMessage(mb, "Start") is IEnumerator routine)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
            // FixedUpdate runs exactly once per frame here and physics steps by the frame's scaled
            // delta, whereas Unity runs it zero or more times per frame on fixedDeltaTime.
            Phase("FixedUpdate");
            // Bodies only fall and move here; no collisions or triggers are detected, unlike
            // Unity's 2D physics.
            Physics2D.Simulate(Time.deltaTime);
            Phase("Update");
            foreach (var mb in Behaviours(false))
            {
                foreach (var inv in mb._invokes.OrderBy(i => i.time).ToList())
                {
                    if (inv.time <= Time.time && !mb._destroyed && mb._invokes.Remove(inv))
                    {
                        CallMessage(mb, inv.method);
                    }
                }
            }
            foreach (var mb in Behaviours())
            {
                foreach (var co in mb._coroutines.ToList())
                {
                    if (!co._done && Time.frameCount >= co._resumeFrame && Time.time >= co._waitUntil)
                    {
                        Step(co);
                    }
                    if (co._done)
                    {
                        mb._coroutines.Remove(co);
                    }
                }
            }
            DG.Tweening.DOTween.Tick(Time.deltaTime);
            Phase("LateUpdate");
            // OnGUI is called once per frame here; Unity may call it several times per frame, once
            // for each GUI event.
            Phase("OnGUI");
            foreach (var pending in _pendingDestroy.Where(p => p.time <= Time.time).ToList())
            {
                _pendingDestroy.Remove(pending);
                DestroyNow(pending.obj);
            }
            Input.EndFrame();
        }

        internal static void Broadcast(string message, object value = null)
        {
            foreach (var mb in Behaviours())
            {
                CallMessage(mb, message, value);
            }
        }
    }
}
