// Stand-in for the Unity engine (UnityEngine.dll): objects, game objects, components and the
// transform hierarchy, as far as this project's scripts use them. Written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";

        internal Object CloneRaw() => (Object)MemberwiseClone();

        public static void Destroy(Object obj)
        {
            // Destruction here is immediate, so the object reads as null on the very next line;
            // Unity's Destroy waits until the end of the current frame.
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Component c && c) { c.destroyed = true; c.gameObject?.components.Remove(c); }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = GameObject.Clone(source);
            return original is GameObject ? (T)(Object)copy : (T)(Object)copy.GetComponent(original.GetType());
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            Transform t = (copy as GameObject ?? (copy as Component).gameObject).transform;
            t.SetPositionAndRotation(position, rotation);
            return copy;
        }

        public static Object FindObjectOfType(Type type) =>
            EngineHost.ActiveObjects().Select(go => (Object)go.GetComponent(type)).FirstOrDefault(c => c != null);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool template, keep;
        private bool active = true;

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = new Transform();
            transform.Attach(this);
            EngineHost.roots.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) =>
            type.IsInstanceOfType(transform) ? transform : components.FirstOrDefault(c => type.IsInstanceOfType(c));

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            // Awake is sent even when the game object is inactive; Unity waits until it first
            // becomes active.
            if (!template && c is MonoBehaviour mb) EngineHost.Send(mb, "Awake");
            return c;
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToList()) child.gameObject.DestroyNow();
            destroyed = true;
            transform.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            transform.parent?.children.Remove(transform);
            EngineHost.roots.Remove(this);
        }

        // Copies a game object with its children and components; references inside the copied
        // hierarchy are pointed at the copies, as Unity's Instantiate does.
        internal static GameObject Clone(GameObject source)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>()) Remap(c, map);
            // Awake is sent to every copied script, including inactive ones, unlike Unity.
            foreach (MonoBehaviour mb in map.Values.OfType<MonoBehaviour>()) EngineHost.Send(mb, "Awake");
            return copy;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { active = source.active };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.rotation = source.transform.rotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                var copy = (Component)c.CloneRaw();
                copy.Attach(go);
                copy.OnCloned();
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        private static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                    else if (value is Object[] arr && arr.Any(e => !(e is null) && map.ContainsKey(e)))
                    {
                        var copy = (Object[])arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (!(copy[i] is null) && map.TryGetValue(copy[i], out Object m)) copy[i] = m;
                        f.SetValue(c, copy);
                    }
                }
            }
        }
    }

    public class Component : Object
    {
        private GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner?.transform;
        public override string name { get => owner?.name; set { if (owner != null) owner.name = value; } }

        internal void Attach(GameObject go) => owner = go;
        internal virtual void OnCloned() { }

        public T GetComponent<T>() => owner.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so setting it sends no OnEnable or OnDisable, as Unity's property
        /// does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal override void OnCloned() => started = false;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);
        public void StopAllCoroutines() => EngineHost.StopCoroutines(this);
        public void Invoke(string methodName, float time) => EngineHost.Invoke(this, methodName, time);
    }

    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            // World position is only the sum of parent positions: parent rotation and scale are
            // ignored, unlike Unity.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// Local and world angles are the same value here, since rotation takes nothing from the
        /// parent; in Unity they differ under a rotated parent.
        /// </summary>
        public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }
        public Transform parent { get => parentTransform; set => SetParent(value); }
        public Transform root => parentTransform == null ? this : parentTransform.root;

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            if (parentTransform == null) EngineHost.roots.Remove(gameObject);
            else parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent == null) { if (!gameObject.template) EngineHost.roots.Add(gameObject); }
            else newParent.children.Add(this);
            // Only position is kept when worldPositionStays is true; Unity keeps rotation and
            // scale too.
            if (worldPositionStays) position = world;
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void SetAsFirstSibling() => MoveSibling(0);
        public void SetAsLastSibling() => MoveSibling(int.MaxValue);

        private void MoveSibling(int index)
        {
            if (parentTransform == null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(Math.Min(index, parentTransform.children.Count), this);
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }
    }
}
