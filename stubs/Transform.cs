// Stand-in for the engine's Transform and RectTransform: children in sibling order, lookup by name or path,
// reparenting (with activation changes), and world position/rotation through the parents' position, rotation
// and scale. Every GameObject's transform is a RectTransform.
using System.Collections;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Transform parent { get => parentT; set => SetParent(value); }
        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;
        /// <summary>
        /// An index out of range throws List's ArgumentOutOfRangeException here, while Unity throws
        /// UnityException for a child out of bounds.
        /// </summary>
        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++) yield return children[i];
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
                if ((t = t.children.Find(c => c.name == part)) == null) return null;
            return t;
        }

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.Point(localPosition);
            set => localPosition = parentT == null ? value : parentT.InversePoint(value);
        }

        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        /// <summary>
        /// lossyScale is internal here, whereas Unity's Transform exposes it as a public read-only
        /// property.
        /// </summary>
        internal Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

        // From this transform's local space to world space, and back.
        Vector3 Point(Vector3 v)
        {
            Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, v);
            return parentT == null ? p : parentT.Point(p);
        }

        Vector3 InversePoint(Vector3 w)
        {
            Vector3 p = parentT == null ? w : parentT.InversePoint(w);
            return Vector3.Unscale(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            EngineLoop.Change(gameObject, () => Attach(p));
            if (!worldPositionStays) return;
            position = wp;
            rotation = wr;
            localScale = Vector3.Unscale(ws, p == null ? Vector3.one : p.lossyScale);
        }

        internal void Attach(Transform p)
        {
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
        }

        public void DetachChildren()
        {
            foreach (Transform child in children.ToArray()) child.SetParent(null);
        }

        public void SetAsFirstSibling() => Move(true);
        public void SetAsLastSibling() => Move(false);

        void Move(bool first)
        {
            if (parentT == null) { EngineLoop.MoveRoot(gameObject, first); return; }
            parentT.children.Remove(this);
            parentT.children.Insert(first ? 0 : parentT.children.Count, this);
        }
    }

    /// <summary>
    /// RectTransform adds no members here, unlike Unity, where it carries anchors, pivot, sizeDelta
    /// and rect.
    /// </summary>
    public class RectTransform : Transform { }
}
