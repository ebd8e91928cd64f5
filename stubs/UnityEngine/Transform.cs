// Stand-in for Unity's UnityEngine.Transform, RectTransform and RectTransformUtility: the object hierarchy with
// local and world position, rotation and scale. A RectTransform keeps anchors, size and anchored position in a
// plain rect model: its parent's rect (the screen for a root) sets the anchor points; localPosition follows.
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Transforms link into a parent and child tree, and world position, rotation and scale are
    /// worked out on each read by walking up the parents. RectTransform overrides the
    /// local-position hooks, so its localPosition is computed from its anchors, pivot and the
    /// parent's rect.
    /// </summary>
    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        internal Vector3 _localPosition;
        internal Quaternion _localRotation = Quaternion.identity;
        internal Vector3 _localScale = Vector3.one;

        internal Transform() { }

        internal virtual Vector3 GetLocalPosition() { return _localPosition; }
        internal virtual void SetLocalPosition(Vector3 value) { _localPosition = value; }

        public Vector3 localPosition
        {
            get { return GetLocalPosition(); }
            set { SetLocalPosition(value); }
        }

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set { _localRotation = value; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return _localRotation.eulerAngles; }
            set { _localRotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// Multiplies the scales component by component and ignores rotation, unlike Unity's
        /// lossyScale, which can differ under a rotated parent with non-uniform scale.
        /// </summary>
        internal Vector3 lossyScale
        {
            get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
        }

        public Transform parent { get { return _parent; } }

        public int childCount { get { return _children.Count; } }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this._parent) return;
            GameObject go = gameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            SetParentQuiet(p);
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                Vector3 ps = _parent == null ? Vector3.one : _parent.lossyScale;
                _localScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
            }
            LifeCycle.HierarchyChanged(go, wasActive);
        }

        // Re-links the hierarchy only.
        internal void SetParentQuiet(Transform p)
        {
            if (_parent != null) _parent._children.Remove(this);
            _parent = p;
            if (p != null) p._children.Add(this);
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        public void Rotate(float x, float y, float z)
        {
            _localRotation = _localRotation * Quaternion.Euler(x, y, z);
        }

        // This transform's local space to world space.
        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = _localRotation * Vector3.Scale(_localScale, p) + localPosition;
            return _parent == null ? v : _parent.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = _parent == null ? p : _parent.InverseTransformPoint(p);
            v = Quaternion.Inverse(_localRotation) * (v - localPosition);
            return new Vector3(Div(v.x, _localScale.x), Div(v.y, _localScale.y), Div(v.z, _localScale.z));
        }

        internal virtual void CopyFrom(Transform other)
        {
            _localPosition = other._localPosition;
            _localRotation = other._localRotation;
            _localScale = other._localScale;
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

        internal Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 _anchoredPosition;
        internal Vector2 _sizeDelta = new Vector2(100f, 100f);
        internal Vector2 _pivot = new Vector2(0.5f, 0.5f);
        internal float _z;

        internal RectTransform() { }

        public Vector2 anchorMin { get { return _anchorMin; } set { _anchorMin = value; } }
        public Vector2 anchorMax { get { return _anchorMax; } set { _anchorMax = value; } }
        public Vector2 anchoredPosition { get { return _anchoredPosition; } set { _anchoredPosition = value; } }
        public Vector2 sizeDelta { get { return _sizeDelta; } set { _sizeDelta = value; } }

        public Vector2 offsetMin
        {
            get { return _anchoredPosition - Vector2.Scale(_sizeDelta, _pivot); }
            set
            {
                Vector2 max = offsetMax;
                _sizeDelta = max - value;
                _anchoredPosition = value + Vector2.Scale(_sizeDelta, _pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return _anchoredPosition + Vector2.Scale(_sizeDelta, Vector2.one - _pivot); }
            set
            {
                Vector2 min = offsetMin;
                _sizeDelta = value - min;
                _anchoredPosition = min + Vector2.Scale(_sizeDelta, _pivot);
            }
        }

        // The parent's rect in the parent's local space; a root (or a child of a plain Transform) sits in the screen.
        private Rect ParentRect()
        {
            RectTransform p = _parent as RectTransform;
            if (p != null) return p.rect;
            return new Rect(-Screen.width / 2f, -Screen.height / 2f, Screen.width, Screen.height);
        }

        public Rect rect
        {
            get
            {
                Vector2 size;
                if (!(_parent is RectTransform) && gameObject != null && gameObject.GetComponentsOnSelf<Canvas>().Length > 0)
                {
                    // A root canvas always takes the screen's pixel size here, whatever its render
                    // mode or scale factor, unlike Unity, where a canvas scaler or a world-space
                    // canvas gives it another size.
                    size = new Vector2(Screen.width, Screen.height); // a root canvas covers the screen
                }
                else
                {
                    Rect pr = ParentRect();
                    size = new Vector2(pr.width * (_anchorMax.x - _anchorMin.x), pr.height * (_anchorMax.y - _anchorMin.y)) + _sizeDelta;
                }
                return new Rect(-_pivot.x * size.x, -_pivot.y * size.y, size.x, size.y);
            }
        }

        private Vector2 AnchorReference()
        {
            Rect pr = ParentRect();
            float ax = _anchorMin.x + (_anchorMax.x - _anchorMin.x) * _pivot.x;
            float ay = _anchorMin.y + (_anchorMax.y - _anchorMin.y) * _pivot.y;
            return new Vector2(pr.x + pr.width * ax, pr.y + pr.height * ay);
        }

        internal override Vector3 GetLocalPosition()
        {
            Vector2 r = AnchorReference();
            return new Vector3(r.x + _anchoredPosition.x, r.y + _anchoredPosition.y, _z);
        }

        internal override void SetLocalPosition(Vector3 value)
        {
            Vector2 r = AnchorReference();
            _anchoredPosition = new Vector2(value.x - r.x, value.y - r.y);
            _z = value.z;
        }

        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = TransformPoint(new Vector3(r.x, r.y, 0f));
            corners[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0f));
            corners[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0f));
            corners[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0f));
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            bool horizontal = edge == Edge.Left || edge == Edge.Right;
            bool fromEnd = edge == Edge.Right || edge == Edge.Top;
            float pivot = horizontal ? _pivot.x : _pivot.y;
            float anchor = fromEnd ? 1f : 0f;
            float pos = fromEnd ? -inset - size * (1f - pivot) : inset + size * pivot;
            if (horizontal)
            {
                _anchorMin.x = anchor; _anchorMax.x = anchor; _sizeDelta.x = size; _anchoredPosition.x = pos;
            }
            else
            {
                _anchorMin.y = anchor; _anchorMax.y = anchor; _sizeDelta.y = size; _anchoredPosition.y = pos;
            }
        }

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            RectTransform o = other as RectTransform;
            if (o == null) { SetLocalPosition(other._localPosition); return; }
            _anchorMin = o._anchorMin;
            _anchorMax = o._anchorMax;
            _anchoredPosition = o._anchoredPosition;
            _sizeDelta = o._sizeDelta;
            _pivot = o._pivot;
            _z = o._z;
        }
    }

    public static class RectTransformUtility
    {
        // No pixel snapping here: the rect as it is.
        public static Rect PixelAdjustRect(RectTransform rectTransform, Canvas canvas)
        {
            return rectTransform.rect;
        }
    }
}
