// A stand-in for the Unity engine: objects, game objects, components and cloning (Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = string.Empty;
        internal bool destroyed;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && IsNull(this)); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }
        public static void Destroy(Object obj) { Engine.Destroy(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            if (go != null) go.keep = true; else if (target is ScriptableObject) ((ScriptableObject)target).keep = true;
        }
        public static Object FindObjectOfType(Type type) { return Engine.Find(type).FirstOrDefault(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = Engine.Find(type).ToList();
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
            return (Object[])result;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dormant, keep, selfActive = true;
        public int layer;
        public Transform transform { get; private set; }
        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            dormant = Engine.BuildingPrefabs;
            transform = new Transform();
            Attach(transform);
            if (!dormant) Engine.objects.Add(this);
        }
        internal GameObject(string name, bool dormant, Transform transform)
        {
            this.name = name; this.dormant = dormant; this.transform = transform;
            Attach(transform);
            if (!dormant) Engine.objects.Add(this);
        }
        void Attach(Component c) { c.go = this; components.Add(c); }
        public GameObject gameObject { get { return this; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public bool active
        {
            get { return selfActive; }
            set
            {
                if (selfActive == value) return;
                selfActive = value;
                if (dormant) return;
                foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                    if (b.enabled) Engine.Send(b, value ? "OnEnable" : "OnDisable");
            }
        }
        internal bool Live { get { return !dormant && !destroyed; } }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(string className)
        {
            Type t = Engine.TypeNamed(className);
            return t == null ? null : AddComponent(t);
        }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            Component c = (Component)Engine.Create(type);
            Attach(c);
            if (Live) Engine.Wake(c);
            return c;
        }
        /// <summary>
        /// This stub matches only an exact name and checks only the object's own active flag. Unity
        /// also skips objects whose parents are inactive. Unity also accepts a slash-separated path
        /// to reach a child.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.Live && o.selfActive && o.name == name);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public Renderer renderer { get { return go.renderer; } }
        public Collider collider { get { return go.collider; } }
        public AudioSource audio { get { return go.audio; } }
        public GUITexture guiTexture { get { return go.guiTexture; } }
        public GUIText guiText { get { return go.guiText; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
    }

    public partial class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (go != null && go.Live && go.selfActive && this is MonoBehaviour)
                    Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public partial class Behaviour { internal void SetEnabledRaw(bool value) { isEnabled = value; } }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }
        public void StopAllCoroutines() { foreach (Coroutine c in coroutines) c.done = true; coroutines.Clear(); }
    }

    public class ScriptableObject : Object
    {
        internal bool keep;
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T so = (T)Engine.Create(typeof(T));
            Engine.Send(so, "OnEnable");
            return so;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type a, Type b) { m_Type0 = a; m_Type1 = b; }
        public RequireComponent(Type a, Type b, Type c) { m_Type0 = a; m_Type1 = b; m_Type2 = c; }
    }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }

    // Instantiate: clones a hierarchy, copying only what the engine would serialize.
    static class Cloner
    {
        public static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original is ScriptableObject)
            {
                Object so = Engine.Create(original.GetType());
                CopyFields(original, so, new Dictionary<Object, Object>());
                so.name = original.name + "(Clone)";
                return so;
            }
            GameObject root = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<GameObject> made = new List<GameObject>();
            GameObject rootClone = Copy(root, null, map, made);
            rootClone.name = root.name + "(Clone)";
            Transform rt = rootClone.transform;
            rt.localPosition = position ?? root.transform.position;
            rt.localRotation = rotation ?? root.transform.rotation;
            rt.localScale = root.transform.localScale;
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            foreach (GameObject g in made) Engine.objects.Add(g);
            foreach (GameObject g in made)
                if (g.selfActive) foreach (Component c in g.components.ToList()) Engine.Wake(c);
            return map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
        {
            Transform t = new Transform();
            GameObject g = new GameObject(source.name, true, t);
            g.dormant = false; g.layer = source.layer; g.selfActive = source.selfActive;
            made.Add(g);
            map[source] = g; map[source.transform] = t;
            if (parent != null) t.SetParentRaw(parent);
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component nc = (Component)Engine.Create(c.GetType());
                nc.go = g; g.components.Add(nc);
                if (c is Behaviour) ((Behaviour)nc).SetEnabledRaw(((Behaviour)c).enabled);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.children.ToList())
                Copy(child.gameObject, t, map, made);
            return g;
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) yield return f;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                object v;
                if (TryCopy(f.FieldType, f.GetValue(from), map, out v)) f.SetValue(to, v);
            }
        }

        static bool TryCopy(Type type, object value, Dictionary<Object, Object> map, out object result)
        {
            result = value;
            // Like the engine, a serialized string, array, list or plain class is never null in a copy.
            if (type == typeof(string)) { result = value ?? string.Empty; return true; }
            if (type.IsPrimitive || type.IsEnum) return true;
            if (typeof(Object).IsAssignableFrom(type))
            {
                Object o = value as Object, mapped;
                if (o != null && map.TryGetValue(o, out mapped)) result = mapped;
                return true;
            }
            if (type == typeof(GUIStyle)) { result = value == null ? null : new GUIStyle((GUIStyle)value); return true; }
            if (type.IsValueType) return type.Namespace == "UnityEngine" || type.IsSerializable;
            if (type.IsArray)
            {
                Type e = type.GetElementType();
                if (type.GetArrayRank() != 1 || e.IsArray || !Serializable(e)) return false;
                Array src = (Array)value ?? Array.CreateInstance(e, 0), dst = Array.CreateInstance(e, src.Length);
                for (int i = 0; i < src.Length; i++) { object v; TryCopy(e, src.GetValue(i), map, out v); dst.SetValue(v, i); }
                result = dst; return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type e = type.GetGenericArguments()[0];
                if (!Serializable(e)) return false;
                IList src = (IList)value ?? new List<object>(), dst = (IList)Activator.CreateInstance(type);
                foreach (object item in src) { object v; TryCopy(e, item, map, out v); dst.Add(v); }
                result = dst; return true;
            }
            if (type.IsClass && type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null && !typeof(Delegate).IsAssignableFrom(type)
                && !typeof(IEnumerable).IsAssignableFrom(type))
            {
                object copy = Activator.CreateInstance(type);
                if (value != null) CopyFields(value, copy, map);
                result = copy; return true;
            }
            return false;
        }

        static bool Serializable(Type e)
        {
            if (e.IsArray || (e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>))) return false;
            object ignored;
            return TryCopy(e, null, new Dictionary<Object, Object>(), out ignored);
        }
    }
}
