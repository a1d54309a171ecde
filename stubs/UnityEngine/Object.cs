// Stands in for the Unity engine: UnityEngine.Object with its null semantics, Instantiate, Destroy and finding.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] private string objName;

        public virtual string name { get { return objName; } set { objName = value; } }

        private static bool Dead(Object o) { return o is null || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        /// <summary>
        /// Returns just the name, while Unity appends the type in parentheses.
        /// </summary>
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent); }

        public static void Destroy(Object obj) { if (obj is not null) Host.destroyQueue.Add(obj); }

        /// <summary>
        /// The flag is set on child objects as well, while Unity applies DontDestroyOnLoad only to
        /// root objects or their components and warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go is not null) go.ddol = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            IEnumerable<Object> all = typeof(GameObject) == typeof(T) ? Host.objects : Host.components;
            foreach (Object o in all)
            {
                GameObject go = o as GameObject ?? ((Component)o).gameObject;
                if (o is T t && !o.destroyed && go.activeInHierarchy && !go.isPrefab) return t;
            }
            return null;
        }
    }

    internal static class Cloner
    {
        private const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static Dictionary<Object, Object> map;

        internal static Object Clone(Object orig, Transform parent)
        {
            GameObject src = orig as GameObject ?? ((Component)orig).gameObject;
            map = new Dictionary<Object, Object>();
            List<Component> sources = new List<Component>();
            GameObject root = Make(src, sources);
            root.name = src.name + "(Clone)";
            foreach (Component c in sources) CopyFields(c, map[c]);
            if (parent is not null) root.transform.Attach(parent);
            Object result = map[orig];
            Host.Activated(root);
            return result;
        }

        private static GameObject Make(GameObject o, List<Component> sources)
        {
            GameObject n = new GameObject(o.name) { self = o.self };
            map[o] = n;
            map[o.transform] = n.transform;
            sources.Add(o.transform);
            foreach (Component c in o.comps)
            {
                if (c is Transform) continue;
                map[c] = n.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                sources.Add(c);
            }
            foreach (Transform k in o.transform.kids) Make(k.gameObject, sources).transform.Attach(n.transform);
            return n;
        }

        private static bool Engine(Type t) { return t.Namespace != null && t.Namespace.StartsWith("UnityEngine"); }

        private static bool Ser(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Ser(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Ser(t.GetGenericArguments()[0]);
            return t.Assembly == typeof(Object).Assembly && (t.IsDefined(typeof(SerializableAttribute), false) || Engine(t));
        }

        private static void CopyFields(object from, object to)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(All))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!Engine(t) && !((f.IsPublic || f.IsDefined(typeof(SerializeField))) && Ser(f.FieldType))) continue;
                    f.SetValue(to, Remap(f.GetValue(from)));
                }
            }
        }

        private static object Remap(object v)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object n) ? n : o;
                // Delegates in engine-namespace fields, such as UnityEvent listeners, are copied
                // and retargeted to the clone; in Unity, listeners added by AddListener are not
                // serialized, so a clone starts without them.
                case Delegate d: return RemapDelegate(d);
                case string _: return v;
                case Array a when a.Rank == 1:
                    Array r = (Array)a.Clone();
                    for (int i = 0; i < a.Length; i++) r.SetValue(Remap(a.GetValue(i)), i);
                    return r;
                case IList l when v.GetType().IsGenericType:
                    IList nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object x in l) nl.Add(Remap(x));
                    return nl;
            }
            Type t = v.GetType();
            // Structs are kept as they are, so object references inside them still point into the
            // original hierarchy, whereas Unity's copy redirects references in serialized structs
            // to the clone.
            if (t.IsValueType || !Ser(t)) return v;
            object c = Activator.CreateInstance(t, true);
            CopyFields(v, c);
            return c;
        }

        private static Delegate RemapDelegate(Delegate d)
        {
            Delegate[] list = d.GetInvocationList();
            if (list.Length > 1) return Delegate.Combine(list.Select(RemapDelegate).ToArray());
            object target = d.Target;
            if (target is Object o) return map.TryGetValue(o, out Object n) ? d.Method.CreateDelegate(d.GetType(), n) : d;
            if (target == null) return d;
            FieldInfo[] fs = target.GetType().GetFields(All);
            if (!fs.Any(f => f.GetValue(target) is Object x && map.ContainsKey(x))) return d;
            object copy = typeof(object).GetMethod("MemberwiseClone", All).Invoke(target, null);
            foreach (FieldInfo f in fs) if (f.GetValue(target) is Object x) f.SetValue(copy, Remap(x));
            return d.Method.CreateDelegate(d.GetType(), copy);
        }
    }
}
