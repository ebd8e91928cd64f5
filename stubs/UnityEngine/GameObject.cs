// Stand-in for Unity's UnityEngine.GameObject: a named, tagged object holding components, the first of which is
// always its Transform (or RectTransform). SetActive drives the life cycle (StandIn/LifeCycle.cs).
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool inScene;        // false for prefabs and their parts (assets): no life cycle
        internal bool isPlaceholder;  // made by the stand-in for scene or prefab content that isn't written
        private string _tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            inScene = Engine.assetDepth == 0;
            Attach(new Transform());
            if (inScene) Engine.RegisterObject(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public GameObject gameObject { get { return this; } }

        public string tag
        {
            get { return _tag; }
            // Any tag is accepted here, unlike Unity, which throws for a tag that is not defined.
            set { _tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return _tag == tag;
        }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t._parent)
                {
                    if (!t.gameObject._activeSelf) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (value == _activeSelf) return;
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            LifeCycle.ActiveChanged(this, wasActive);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c._destroyed) return t;
            }
            // A placeholder that lacks the component gets a blank one here, where Unity would
            // return null.
            if (isPlaceholder && Placeholders.CanAdd(typeof(T)))
            {
                return (T)(object)Placeholders.AddBlank(this, typeof(T));
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T found = FindInChildren<T>(this);
            // Likewise, a placeholder with no match in its tree gets a blank component, where
            // Unity returns null.
            if (found == null && isPlaceholder && Placeholders.CanAdd(typeof(T)) && GetComponentsOnSelf<T>().Length == 0)
            {
                return (T)(object)Placeholders.AddBlank(this, typeof(T));
            }
            return found;
        }

        private static T FindInChildren<T>(GameObject go)
        {
            if (!go.activeInHierarchy) return default(T);
            foreach (Component c in go.components)
            {
                if (c is T t && !c._destroyed) return t;
            }
            foreach (Transform child in go.transform._children)
            {
                T found = FindInChildren<T>(child.gameObject);
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            CollectInChildren(this, list);
            return list.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, List<T> list)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components)
            {
                if (c is T t && !c._destroyed) list.Add(t);
            }
            foreach (Transform child in go.transform._children)
            {
                CollectInChildren(child.gameObject, list);
            }
        }

        internal T[] GetComponentsOnSelf<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t && !c._destroyed) list.Add(t);
            }
            return list.ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Adds a component of the given type; an active object in the scene runs its Awake and OnEnable at once.
        internal Component AddComponent(Type type)
        {
            Component c = AddComponentQuiet(type);
            if (inScene && !Engine.Deferred && activeInHierarchy) LifeCycle.Wake(c);
            return c;
        }

        // Adds without running any life cycle. A RectTransform replaces the Transform; UI types ask for one.
        internal Component AddComponentQuiet(Type type)
        {
            if (type == typeof(Transform)) return transform;
            if (type == typeof(RectTransform)) return MakeRectTransform();
            if (type.Namespace == "UnityEngine.UI" || type.Namespace == "TMPro") MakeRectTransform();
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c._gameObject = this;
            components.Add(c);
            if (inScene && c is MonoBehaviour mb) Engine.RegisterBehaviour(mb);
        }

        // Swaps the Transform for a RectTransform with the same place in the hierarchy and the same local values.
        internal RectTransform MakeRectTransform()
        {
            Transform old = transform;
            if (old is RectTransform existing) return existing;
            RectTransform rt = new RectTransform();
            rt._gameObject = this;
            rt._localRotation = old._localRotation;
            rt._localScale = old._localScale;
            rt._parent = old._parent;
            if (old._parent != null) old._parent._children[old._parent._children.IndexOf(old)] = rt;
            foreach (Transform child in old._children)
            {
                child._parent = rt;
                rt._children.Add(child);
            }
            old._children.Clear();
            rt.SetLocalPosition(old._localPosition);
            components[0] = rt;
            old._destroyed = true;
            return rt;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                // A tag that is not defined just finds nothing here, while Unity throws for it.
                if (go._tag == tag && go.activeInHierarchy) list.Add(go);
            }
            return list.ToArray();
        }
    }
}
