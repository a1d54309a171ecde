// Stands in for the Unity engine: GameObject with its components, activation and lookup.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal bool self = true, prefab, ddol;

        public GameObject(string name)
        {
            this.name = name;
            prefab = Host.prefabMode > 0;
            Host.objects.Add(this);
            Host.roots.Add(this);
            // Every object gets a RectTransform in this stub. Unity gives a plain Transform unless
            // a component needs a RectTransform.
            transform = (Transform)Attach(new RectTransform());
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get { return self; } }
        public bool activeInHierarchy { get { return self && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }
        internal bool isPrefab { get { Transform t = transform; while (t.parent is not null) t = t.parent; return t.gameObject.prefab; } }

        internal Component Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            Host.components.Add(c);
            return c;
        }

        public void SetActive(bool value)
        {
            if (self == value) return;
            bool was = activeInHierarchy;
            self = value;
            Host.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) is null) AddComponent(r.m_Type0);
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            Host.Wake(c);
            Host.Enable(c);
            return c;
        }

        public T GetComponent<T>() { return comps.OfType<T>().FirstOrDefault(); }
        private Component GetComponent(Type type) { return comps.FirstOrDefault(type.IsInstanceOfType); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject g, bool inactive, List<T> list)
        {
            if (!inactive && !g.activeInHierarchy) return;
            list.AddRange(g.comps.OfType<T>());
            foreach (Transform k in g.transform.kids) Collect(k.gameObject, inactive, list);
        }

        public void SendMessage(string methodName)
        {
            // A missing receiver is skipped silently here. With Unity's default options, an error
            // is logged when no component has the method.
            foreach (Component c in comps.ToArray()) Host.Send(c, methodName);
        }

        public static GameObject Find(string name)
        {
            return Host.objects.FirstOrDefault(o => o.name == name && !o.destroyed && o.activeInHierarchy && !o.isPrefab);
        }
    }
}
