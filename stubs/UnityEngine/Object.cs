// Stand-in for the Unity engine (UnityEngine.Object, GameObject, Component): a plain scene
// graph with the lifecycle the game's scripts rely on. Not Unity's code; written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class HideInInspector : Attribute { }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name; }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            GameObject clone = Cloner.Clone(source);
            clone.name = source.name + "(Clone)";
            clone.transform.position = position;
            Engine.Activate(clone);
            return clone;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj is null) return;
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) { Engine.Kill(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).transform.root.gameObject.keep = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool activeSelfValue = true;
        internal bool keep;
        internal bool asset;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform();
            transform.Attach(this);
            components.Add(transform);
            Engine.Register(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            if (value) Engine.Activate(this);
            else Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.Attach(this);
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.Hierarchy(this))
            {
                if (go != this && !go.activeInHierarchy) continue;
                found.AddRange(go.components.OfType<T>());
            }
            return found.ToArray();
        }

        // Active scene objects only: prefabs (assets) and hidden objects are not found.
        public static GameObject Find(string name)
        {
            return Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        GameObject owner;
        internal void Attach(GameObject go) { owner = go; name = go.name; }
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        internal Component ShallowCopy() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component { }

    /// <summary>Copies a hierarchy as Instantiate does: engine parts whole, scripts by their
    /// serialized (public or [SerializeField]) fields; references into the copied hierarchy point
    /// at the copy's own parts.</summary>
    static class Cloner
    {
        public static GameObject Clone(GameObject source)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (!(pair.Key is Component src) || src is Transform) continue;
                Component dst = (Component)pair.Value;
                for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
                {
                    bool engine = t.Assembly == typeof(Object).Assembly;
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.Name == "owner" || f.Name == "name" || f.Name == "destroyed") continue;
                        if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                        if (engine && typeof(MonoBehaviour).IsAssignableFrom(t) && t == typeof(MonoBehaviour)) continue;
                        f.SetValue(dst, CopyValue(f.GetValue(src), map));
                    }
                }
            }
            return root;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name);
            dst.tag = src.tag;
            dst.activeSelfValue = src.activeSelfValue;
            dst.asset = false;
            map[src] = dst;
            map[src.transform] = dst.transform;
            RectTransform st = (RectTransform)src.transform, dt = (RectTransform)dst.transform;
            dt.localPosition = st.localPosition;
            dt.localScale = st.localScale;
            dt.rotation = st.rotation;
            dt.sizeDelta = st.sizeDelta;
            if (parent != null) dt.SetParent(parent, false);
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component copy = c is MonoBehaviour ? (Component)Activator.CreateInstance(c.GetType()) : c.ShallowCopy();
                if (copy is MonoBehaviour mb) mb.ResetState();
                copy.Attach(dst);
                dst.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children.ToList())
            {
                CopyTree(child.gameObject, dst.transform, map);
            }
            return dst;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array arr && !(value is string))
            {
                Array copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            return value;
        }
    }
}
