// Stand-in for the Unity engine's object model (UnityEngine): Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform and RectTransform, with Unity's documented lifecycle
// (Awake, OnEnable, Start, OnDisable, OnDestroy), coroutines, Invoke, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;
        private string _name = string.Empty;
        private static int _nextId;
        private readonly int _id = ++_nextId;

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o._destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a;
            bool bNull = !b;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => _id;
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original, parent, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Engine.Clone(original, parent, (position, rotation));

        /// <summary>The game destroys only whole objects.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            // Only a live GameObject is queued for destruction here. A component passed to this
            // stub stays on its object, unlike Unity, which removes that component.
            if (obj is GameObject go && go)
            {
                Engine.ScheduleDestroy(go, t);
            }
        }

        /// <summary>
        /// The body is empty in this stub, which loads no scenes. In Unity, the call keeps a root
        /// object alive when a new scene is loaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _isAsset;
        private readonly Transform _transform;

        /// <summary>
        /// This stub stores any string as the tag, unlike Unity, where setting a tag that the
        /// project does not define throws.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object", false)
        {
        }

        /// <summary>Passing typeof(RectTransform) gives the object a RectTransform, as in Unity.</summary>
        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)))
        {
            foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            _transform = rect ? new RectTransform() : new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            Engine.Register(this);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy =>
            !_destroyed && _activeSelf && (_transform._parent != null ? _transform._parent.gameObject.activeInHierarchy : !_isAsset);

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            _activeSelf = value;
            Engine.HierarchyChanged(this, was);
        }

        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (var required in type.GetCustomAttributes(typeof(RequireComponent), true).Cast<RequireComponent>())
            {
                if (GetComponent(required.m_Type0) == null && !typeof(Transform).IsAssignableFrom(required.m_Type0))
                {
                    AddComponent(required.m_Type0);
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            _components.Add(c);
            if (activeInHierarchy)
            {
                Engine.Wake(c);
            }
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (var c in _components)
            {
                if (c is T t && !c._destroyed)
                {
                    return t;
                }
            }
            return null;
        }

        internal Component GetComponent(Type type) => _components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c._destroyed);

        public T[] GetComponents<T>() where T : class => _components.Where(c => !c._destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) where T : class
        {
            if (includeInactive || activeInHierarchy)
            {
                var own = GetComponent<T>();
                if (own != null)
                {
                    return own;
                }
            }
            foreach (var child in _transform._children)
            {
                var found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        private void Collect<T>(List<T> list, bool includeInactive) where T : class
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            list.AddRange(GetComponents<T>());
            foreach (var child in _transform._children.ToList())
            {
                child.gameObject.Collect(list, includeInactive);
            }
        }

        public T GetComponentInParent<T>() where T : class
        {
            // This stub also returns components on inactive objects, unlike Unity's
            // GetComponentInParent without includeInactive, which returns only components on
            // active objects.
            for (Transform t = _transform; t != null; t = t._parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in _components.OfType<MonoBehaviour>().ToList())
            {
                Engine.CallMessage(c, methodName, value);
            }
        }

        /// <summary>Finds an active object by name.</summary>
        public static GameObject Find(string name) =>
            Engine.ActiveComponents<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject?.transform;

        public override string name
        {
            get => _gameObject.name;
            set => _gameObject.name = value;
        }

        public string tag
        {
            get => _gameObject.tag;
            set => _gameObject.tag = value;
        }

        public bool CompareTag(string t) => _gameObject.CompareTag(t);
        public T GetComponent<T>() where T : class => _gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) where T : class => _gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class => _gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() where T : class => _gameObject.GetComponentInParent<T>();
        public T[] GetComponents<T>() where T : class => _gameObject.GetComponents<T>();
        public void SendMessage(string methodName, object value = null) => _gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => _enabled && _gameObject.activeInHierarchy;
    }

    public class Coroutine
    {
        internal IEnumerator _routine;
        internal float _waitUntil;
        internal int _resumeFrame;
        internal bool _done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;
        internal readonly List<Coroutine> _coroutines = new List<Coroutine>();
        internal readonly List<(string method, float time)> _invokes = new List<(string, float)>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!_gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { _routine = routine };
            _coroutines.Add(co);
            Engine.Step(co);
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (var co in _coroutines)
            {
                co._done = true;
            }
            _coroutines.Clear();
        }

        public void Invoke(string methodName, float time) => _invokes.Add((methodName, Time.time + time));

        public void CancelInvoke(string methodName) => _invokes.RemoveAll(i => i.method == methodName);

        public bool IsInvoking(string methodName) => _invokes.Any(i => i.method == methodName);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;

        public Vector3 localPosition
        {
            get => _localPosition;
            set => _localPosition = value;
        }

        public Quaternion localRotation
        {
            get => _localRotation;
            set => _localRotation = value;
        }

        public Vector3 localScale
        {
            get => _localScale;
            set => _localScale = value;
        }

        public Vector3 localEulerAngles
        {
            get => _localRotation.eulerAngles;
            set => _localRotation = Quaternion.Euler(value);
        }

        public Vector3 position
        {
            get => _parent != null ? _parent.TransformPoint(_localPosition) : _localPosition;
            set => _localPosition = _parent != null ? _parent.InverseTransformPoint(value) : value;
        }

        public Quaternion rotation
        {
            get => _parent != null ? _parent.rotation * _localRotation : _localRotation;
            set => _localRotation = _parent != null ? Quaternion.Inverse(_parent.rotation) * value : value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 lossyScale => _parent != null ? Vector3.Scale(_parent.lossyScale, _localScale) : _localScale;

        public Vector3 right
        {
            get => rotation * Vector3.right;
            set => rotation = Quaternion.FromToRotation(Vector3.right, value);
        }

        public Transform parent
        {
            get => _parent;
            set => SetParent(value, true);
        }

        public int childCount => _children.Count;

        public Transform GetChild(int index) => _children[index];

        public void SetSiblingIndex(int index)
        {
            // In this stub a root object keeps its place, unlike Unity, where SetSiblingIndex
            // reorders root objects within their scene.
            if (_parent == null)
            {
                return;
            }
            _parent._children.Remove(this);
            index = Math.Max(0, Math.Min(index, _parent._children.Count));
            _parent._children.Insert(index, this);
        }

        public Transform Find(string path)
        {
            Transform cur = this;
            foreach (var part in path.Split('/'))
            {
                cur = cur._children.FirstOrDefault(c => c.name == part);
                if (cur == null)
                {
                    return null;
                }
            }
            return cur;
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool was = _gameObject.activeInHierarchy;
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            _parent?._children.Remove(this);
            _parent = p;
            p?._children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                _localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            Engine.HierarchyChanged(_gameObject, was);
        }

        private static float Div(float a, float b) => Math.Abs(b) < 1e-8f ? a : a / b;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = _localRotation * Vector3.Scale(p, _localScale) + _localPosition;
            return _parent != null ? _parent.TransformPoint(local) : local;
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = _parent != null ? _parent.InverseTransformPoint(p) : p;
            local = Quaternion.Inverse(_localRotation) * (local - _localPosition);
            return new Vector3(Div(local.x, _localScale.x), Div(local.y, _localScale.y), Div(local.z, _localScale.z));
        }

        public void Translate(Vector3 translation) => position += rotation * translation;

        public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
