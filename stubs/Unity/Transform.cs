// Stand-in for the Unity engine: Transform and RectTransform (parent, child order, positions without rotation).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        [SerializeField]
        internal Vector3 m_LocalPosition;
        [SerializeField]
        Quaternion m_LocalRotation;
        [SerializeField]
        Vector3 m_LocalScale = Vector3.one;

        public Transform parent { get => parentT; set => SetParent(value); }
        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 lossyScale => parentT == null ? m_LocalScale : Vector3.Scale(parentT.lossyScale, m_LocalScale);

        public Vector3 position
        {
            get => parentT == null ? m_LocalPosition : parentT.position + Vector3.Scale(parentT.lossyScale, m_LocalPosition);
            set
            {
                if (parentT == null)
                {
                    m_LocalPosition = value;
                    return;
                }
                Vector3 s = parentT.lossyScale, d = value - parentT.position;
                m_LocalPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            GameObject g = gameObject;
            bool was = g.activeInHierarchy;
            Vector3 world = position;
            if (parentT != null) parentT.children.Remove(this);
            else EngineHost.roots.Remove(g);
            parentT = parent;
            parentT.children.Add(this);
            if (worldPositionStays) position = world;
            bool now = g.activeInHierarchy;
            if (!was && now) EngineHost.Activate(g);
            else if (was && !now) EngineHost.Deactivate(g);
        }

        public int GetSiblingIndex() => parentT.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            parentT.children.Remove(this);
            parentT.children.Insert(System.Math.Clamp(index, 0, parentT.children.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        /// <summary>The descendant at a relative path ("a/b"), active or not.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        [SerializeField]
        Vector2 m_SizeDelta = new Vector2(100, 100);
        [SerializeField]
        Vector2 m_Pivot = new Vector2(0.5f, 0.5f), m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition { get => m_LocalPosition; set => m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        public Vector3 anchoredPosition3D { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }
        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }

        /// <summary>Size: the size delta plus the anchors' share of the parent (a root canvas fills the screen).</summary>
        public Rect rect
        {
            get
            {
                Vector2 size = m_SizeDelta;
                if (parentT is RectTransform p)
                {
                    Rect pr = p.rect;
                    size = new Vector2(size.x + (m_AnchorMax.x - m_AnchorMin.x) * pr.width, size.y + (m_AnchorMax.y - m_AnchorMin.y) * pr.height);
                }
                else if (GetComponent<Canvas>() != null)
                {
                    size = new Vector2(Screen.width, Screen.height);
                }
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }
    }
}
