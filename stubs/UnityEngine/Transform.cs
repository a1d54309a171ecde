// Stands in for the Unity engine: Transform, always a RectTransform, with parent, children and rect data.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] private Transform p;
        [NonSerialized] internal List<Transform> kids = new List<Transform>();
        private Vector3 lp;

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector2 sizeDelta { get; set; }
        /// <summary>
        /// Every Transform carries sizeDelta and anchoredPosition, which Unity has only on
        /// RectTransform.
        /// </summary>
        public Vector2 anchoredPosition { get { return lp; } set { lp = new Vector3(value.x, value.y, lp.z); } }

        public Transform parent { get { return p; } }
        public int childCount { get { return kids.Count; } }
        private Vector3 lossyScale { get { return p is null ? localScale : Vector3.Scale(p.lossyScale, localScale); } }

        public Vector3 position
        {
            // Only the parent's position and scale enter here; its rotation is ignored, unlike
            // Unity.
            get { return p is null ? lp : p.position + Vector3.Scale(p.lossyScale, lp); }
            set { lp = p is null ? value : Div(value - p.position, p.lossyScale); }
        }

        private static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z);
        }

        internal void Attach(Transform np)
        {
            if (p is not null) p.kids.Remove(this);
            else if (np is null) return;
            else Host.roots.Remove(gameObject);
            p = np;
            if (np is not null) np.kids.Add(this);
            else Host.roots.Add(gameObject);
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 wp = position, ws = lossyScale;
            bool was = gameObject.activeInHierarchy;
            if (parent is null && p is not null)
            {
                GameObject root = gameObject;
                while (root.transform.p is not null) root = root.transform.p.gameObject;
                gameObject.ddol = root.ddol;
                gameObject.prefab = root.prefab;
            }
            Attach(parent);
            if (worldPositionStays)
            {
                position = wp;
                localScale = p is null ? ws : Div(ws, p.lossyScale);
            }
            Host.ActiveChanged(gameObject, was);
        }

        public Transform FindChild(string n) { return kids.Find(k => k.name == n); }

        public int GetSiblingIndex() { return p is null ? Host.roots.IndexOf(gameObject) : p.kids.IndexOf(this); }

        /// <summary>
        /// Root objects keep their order here, whereas Unity also reorders roots in the scene.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            List<Transform> list = p?.kids;
            if (list == null) return;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public IEnumerator GetEnumerator() { return kids.ToArray().GetEnumerator(); }
    }

    public class RectTransform : Transform {}
}
