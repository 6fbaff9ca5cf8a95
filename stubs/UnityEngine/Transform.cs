// Plain stand-in for the Unity engine's Transform and RectTransform, not the engine itself:
// a parent/children tree with local values; world position = parent's position + parent's
// lossyScale x localPosition (rotation is kept but not applied to positions).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }

        public Transform parent
        {
            get => m_Parent;
            set => SetParent(value, true);
        }

        public Transform root
        {
            get
            {
                var t = this;
                while (t.m_Parent != null) t = t.m_Parent;
                return t;
            }
        }

        public int childCount => m_Children.Count;

        public Transform GetChild(int index) => m_Children[index];

        /// <summary>The direct child with that name; "a/b" goes down several levels.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                Transform found = null;
                foreach (var c in t.m_Children)
                    if (c.m_GameObject.m_Name == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Vector3 position
        {
            // The parent's rotation is not applied here, unlike Unity: with the parent at (1, 0,
            // 0), lossyScale (2, 2, 2) and localPosition (1, 1, 0), the world position is (3, 2,
            // 0) even when the parent is rotated.
            get => m_Parent == null ? m_LocalPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, m_LocalPosition);
            set => m_LocalPosition = m_Parent == null ? value : Divide(value - m_Parent.position, m_Parent.lossyScale);
        }

        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;
        static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));

        public void Translate(Vector3 translation) => position = position + translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_Parent)) return;
            for (var t = p; t != null; t = t.m_Parent)
                if (ReferenceEquals(t, this)) { Debug.LogError("SetParent: a transform can't be its own ancestor"); return; }
            var go = m_GameObject;
            bool before = go.m_InScene && go.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            Engine.Reparent(this, p);
            if (p is not null) Engine.SetInScene(go, p.m_GameObject.m_InScene);
            if (worldPositionStays)
            {
                position = pos;
                m_LocalScale = m_Parent == null ? scale : Divide(scale, m_Parent.lossyScale);
                rotation = rot;
            }
            bool after = go.m_InScene && go.activeInHierarchy;
            if (before != after && !go.m_Destroying)
            {
                if (after) Engine.Activate(go);
                else Engine.Deactivate(go);
            }
        }
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// This stub has no anchors, so sizeDelta is used as the whole size of the rect; in Unity
        /// that holds only when the anchors coincide.
        /// </summary>
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f);
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }

        /// <summary>The local box around the pivot: (-pivot.x*w, -pivot.y*h, w, h).</summary>
        public Rect rect => new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y);
    }
}
