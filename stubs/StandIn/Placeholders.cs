// Placeholders for the scene and prefab content that isn't written (DESIGN.md "Placeholders"): inspector fields
// that are still null get a blank child object, a child carrying the field's component, or a blank asset; null
// lists and arrays become empty; Resources.Load<GameObject> answers a placeholder prefab; a placeholder object asked
// for a concrete component it lacks gets a blank one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    internal static class Placeholders
    {
        private const int MaxDepth = 3;
        internal static readonly Assembly StubsAssembly = typeof(Object).Assembly;

        private static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<(string, Type), Object> _assets = new Dictionary<(string, Type), Object>();
        private static readonly Dictionary<string, Type> _gameTypes = new Dictionary<string, Type>();

        // A component type a placeholder may be given: concrete, and more than a bare base class.
        internal static bool CanAdd(Type t)
        {
            return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters
                && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform);
        }

        // The blank component the designer would have put on this placeholder; it wakes at once on an active object.
        internal static Component AddBlank(GameObject go, Type t)
        {
            Component c;
            int children = go.transform._children.Count;
            Engine.deferDepth++;
            try
            {
                c = go.AddComponentQuiet(t);
                Fill(c, 0, new List<Type> { t });
            }
            finally { Engine.deferDepth--; }
            if (go.inScene && !Engine.Deferred && go.activeInHierarchy)
            {
                LifeCycle.Wake(c);
                // The children made for its fields wake with it.
                foreach (Transform child in go.transform._children.GetRange(children, go.transform._children.Count - children))
                    if (child.gameObject.activeSelf) LifeCycle.Activate(child.gameObject);
            }
            return c;
        }

        internal static void Fill(Component c)
        {
            Fill(c, 0, new List<Type> { c.GetType() });
        }

        private static void Fill(Component comp, int depth, List<Type> path)
        {
            if (comp.GetType().Assembly == StubsAssembly)
            {
                // An image the designer placed shows some sprite: here a blank one.
                UnityEngine.UI.Image image = comp as UnityEngine.UI.Image;
                // Unity leaves an Image's sprite null when none is assigned, while this stub gives
                // any image without one a new blank sprite named after the component.
                if (image != null && Object.IsNull(image.sprite)) image.sprite = new Sprite { name = comp.name };
                return;
            }
            foreach (FieldInfo f in SerializedFields(comp.GetType()))
            {
                Type ft = f.FieldType;
                if (typeof(Object).IsAssignableFrom(ft))
                {
                    if (f.IsDefined(typeof(HideInInspector), true)) continue;
                    if (!Object.IsNull((Object)f.GetValue(comp))) continue;
                    // In Unity an inspector reference left unassigned stays null at run time; here
                    // it gets a placeholder (a child object, a child carrying that component, or a
                    // blank asset), and only a type that can't be made stays null.
                    Object made = Make(comp.gameObject, f.Name, ft, depth, path);
                    if (made != null) f.SetValue(comp, made);
                }
                else if (f.GetValue(comp) == null && IsListOrArray(ft))
                {
                    f.SetValue(comp, EmptyOf(ft));
                }
            }
        }

        private static Object Make(GameObject owner, string name, Type ft, int depth, List<Type> path)
        {
            if (ft == typeof(GameObject)) return NewChild(owner, name, false);
            if (typeof(Component).IsAssignableFrom(ft))
            {
                if (ft == typeof(Transform)) return NewChild(owner, name, false).transform;
                if (ft == typeof(RectTransform)) return NewChild(owner, name, true).transform;
                if (!CanAdd(ft)) return null;
                GameObject child = NewChild(owner, name, false);
                Component c = child.AddComponentQuiet(ft);
                if (depth + 1 < MaxDepth && !path.Contains(ft))
                {
                    path.Add(ft);
                    Fill(c, depth + 1, path);
                    path.RemoveAt(path.Count - 1);
                }
                return c;
            }
            if (ft.IsAbstract || ft == typeof(Object)) return null;
            Object asset = (Object)Activator.CreateInstance(ft, true);
            asset.name = name;
            return asset;
        }

        private static GameObject NewChild(GameObject owner, string name, bool rect)
        {
            if (!owner.inScene) Engine.assetDepth++;
            GameObject child;
            try { child = new GameObject(name); }
            finally { if (!owner.inScene) Engine.assetDepth--; }
            child.isPlaceholder = true;
            if (rect || owner.transform is RectTransform) child.MakeRectTransform();
            child.transform.SetParentQuiet(owner.transform);
            return child;
        }

        // Public fields (not [NonSerialized]) and [SerializeField] ones, from the type down to the first stand-in base.
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t.Assembly != StubsAssembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if ((f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), true)) yield return f;
                }
            }
        }

        internal static bool IsListOrArray(Type t)
        {
            return (t.IsArray && t.GetArrayRank() == 1) || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));
        }

        internal static object EmptyOf(Type t)
        {
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            return Activator.CreateInstance(t);
        }

        // ---- Resources ----

        internal static GameObject LoadPrefab(string path)
        {
            GameObject go;
            if (_prefabs.TryGetValue(path, out go) && !Object.IsNull(go)) return go;
            // Unlike Unity's Resources.Load, which gives null when nothing exists at the path,
            // every path here answers a placeholder prefab named after its last segment. It is
            // cached per path and remade if it has been destroyed.
            string last = path.Substring(path.LastIndexOf('/') + 1);
            Engine.assetDepth++;
            try
            {
                go = new GameObject(last);
                go.isPlaceholder = true;
                Type t = FindGameBehaviour(last);
                if (t == null) Engine.PrefabComponents.TryGetValue(last, out t);
                if (t != null)
                {
                    Component c = go.AddComponentQuiet(t);
                    Fill(c, 0, new List<Type> { t });
                }
                if (Engine.PrefabMade != null) Engine.PrefabMade(go);
            }
            finally { Engine.assetDepth--; }
            _prefabs[path] = go;
            return go;
        }

        internal static Object LoadAsset(string path, Type type)
        {
            Object asset;
            if (_assets.TryGetValue((path, type), out asset)) return asset;
            // Unity's Resources.Load gives null for a path with no asset. Here every non-abstract,
            // non-component type gets a blank instance named after the path, cached per path and
            // type.
            if (type.IsAbstract || typeof(Component).IsAssignableFrom(type)) return null;
            asset = (Object)Activator.CreateInstance(type, true);
            asset.name = path;
            _assets[(path, type)] = asset;
            return asset;
        }

        // The game's (non-abstract) MonoBehaviour of exactly that class name, in any loaded assembly built on these stubs.
        private static Type FindGameBehaviour(string name)
        {
            Type found;
            if (_gameTypes.TryGetValue(name, out found)) return found;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm == StubsAssembly || asm.IsDynamic || !ReferencesStubs(asm)) continue;
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                {
                    if (t != null && t.Name == name && !t.IsAbstract && typeof(MonoBehaviour).IsAssignableFrom(t))
                    {
                        found = t;
                        break;
                    }
                }
                if (found != null) break;
            }
            _gameTypes[name] = found;
            return found;
        }

        private static bool ReferencesStubs(Assembly asm)
        {
            string stubs = StubsAssembly.GetName().Name;
            foreach (AssemblyName n in asm.GetReferencedAssemblies())
            {
                if (n.Name == stubs) return true;
            }
            return false;
        }
    }
}
