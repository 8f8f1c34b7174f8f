// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): a plain version written from the project's calls, not Unity's code.
// No rendering, physics or serialisation; the transform hierarchy carries translation only.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Returns the bare name, where Unity's Object.ToString adds the type in parentheses after
        /// it.
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T original, Transform parent) where T : Object
            => Clone(original, parent, null, Quaternion.identity);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => Clone(original, parent, position, rotation);

        static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            // References inside the clone point at the clone's own parts.
            foreach (var copy in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (var type = copy.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(copy);
                        if (value is Object o && map.TryGetValue(o, out var mapped))
                        {
                            field.SetValue(copy, mapped);
                        }
                        else if (value is Events.UnityEvent)
                        {
                            // Listeners added at run time are not copied.
                            field.SetValue(copy, new Events.UnityEvent());
                        }
                        else if (value is IList list && field.FieldType.IsGenericType)
                        {
                            var newList = (IList)System.Activator.CreateInstance(field.FieldType);
                            foreach (var item in list)
                                newList.Add(item is Object io && map.TryGetValue(io, out var m) ? m : item);
                            field.SetValue(copy, newList);
                        }
                    }
                }
            }
            root.transform.SetParent(parent, false);
            if (position != null)
            {
                root.transform.position = position.Value;
                root.transform.localRotation = rotation;
            }
            root.SetActive(source.activeSelf);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false) { layer = source.layer };
            // The clone's root stays inactive until it is placed; Clone activates it after.
            copy.activeSelf = source.activeSelf && map.Count > 0;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            copy.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                // This is a shallow copy. Fields that the loop in Clone does not remap, such as
                // arrays or plain class instances, stay shared with the original, and private
                // unserialised fields keep their values; Unity copies only serialised data, into
                // fresh objects.
                var cc = (Component)c.MemberwiseClone();
                cc.gameObject = copy;
                if (cc is Behaviour b) b.awoken = b.started = false;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CloneTree(child.gameObject, map).transform;
                childCopy._parent = copy.transform;
                copy.transform.children.Add(childCopy);
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Destruction takes effect at once, so the object equals null straight after the call,
            // where Unity waits for the end of the frame. OnDisable runs through ChangeActive but
            // OnDestroy is never sent, and a Component passed on its own is left in place rather
            // than removed.
            if (obj is GameObject go && go)
            {
                go.ChangeActive(() => { foreach (var g in go.Tree()) g.destroyed = true; });
                foreach (var c in go.Tree().SelectMany(g => g.components)) c.destroyed = true;
                go.transform.SetParent(null, false);
            }
        }

        public static void DestroyImmediate(Object obj) => Destroy(obj);

        public static T FindObjectOfType<T>() => Engine.AllObjects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public GameObject gameObject => this;
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "GameObject") : this(name, true) { }

        internal GameObject(string name, bool root)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (root) Engine.roots.Add(this);
        }

        public void SetActive(bool value)
        {
            if (activeSelf != value) ChangeActive(() => activeSelf = value);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (activeInHierarchy && c is Behaviour b) b.Activate();
            return c;
        }

        internal IEnumerable<GameObject> Tree()
            => new[] { this }.Concat(transform.children.ToList().SelectMany(t => t.gameObject.Tree()));

        // Awake/OnEnable or OnDisable for every object whose activeInHierarchy the change flips.
        internal void ChangeActive(System.Action change)
        {
            var before = Tree().Select(g => (g, g.activeInHierarchy)).ToList();
            change();
            foreach (var (g, was) in before)
            {
                if (g.activeInHierarchy == was) continue;
                foreach (var b in g.components.OfType<Behaviour>().ToList())
                {
                    if (was) { if (b.enabled) b.Call("OnDisable"); }
                    else b.Activate();
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
            => gameObject.Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool awoken, started;
        static readonly Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo>();

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (gameObject.activeInHierarchy) Call(value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (_enabled) Call("OnEnable");
        }

        // The engine's messages (Awake, OnEnable, Start, Update ...), found by name as Unity does.
        internal void Call(string message)
        {
            var key = (GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                method = messages[key] = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
            }
            method?.Invoke(this, null);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// The routine starts even on an inactive object and runs to its first yield at once; Unity
        /// refuses to start a coroutine there and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => new Coroutine(this, routine);

        public void StopAllCoroutines()
        {
            foreach (var c in Engine.coroutines.Where(c => c.owner == this).ToList()) c.Stop();
        }
    }

    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localEulerAngles { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Quaternion localRotation
        {
            get => new Quaternion { eulerAngles = localEulerAngles };
            set => localEulerAngles = value.eulerAngles;
        }

        public Vector3 position
        {
            // Parent scale and rotation are ignored: a child at local (1,0,0) under a parent at
            // (2,0,0) with scale 3 sits at (3,0,0) here, where Unity gives (5,0,0).
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        public Vector3 eulerAngles
        {
            get => _parent == null ? localEulerAngles : _parent.eulerAngles + localEulerAngles;
            set => localEulerAngles = _parent == null ? value : value - _parent.eulerAngles;
        }

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var world = position;
            var rotation = eulerAngles;
            gameObject.ChangeActive(() =>
            {
                if (_parent != null) _parent.children.Remove(this);
                _parent = newParent;
                if (newParent != null) newParent.children.Add(this);
                Engine.roots.Remove(gameObject);
                if (newParent == null && !gameObject.destroyed) Engine.roots.Add(gameObject);
            });
            if (worldPositionStays)
            {
                position = world;
                eulerAngles = rotation;
            }
        }

        /// <summary>
        /// Subtracts the position only; Unity also undoes rotation and scale.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 point) => point - position;
    }
}
