// The engine stand-in's life cycle: Awake, OnEnable, OnDisable and OnDestroy as objects are activated,
// deactivated, enabled and destroyed, and the by-name call of a MonoBehaviour's messages (the most-derived method
// of that name, of any visibility).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    internal static class LifeCycle
    {
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly object[] NoArgs = new object[0];

        private static MethodInfo Find(Type type, string name, Type argType)
        {
            MethodInfo m;
            if (_methods.TryGetValue((type, name), out m)) return m;
            Type[] args = argType == null ? Type.EmptyTypes : new[] { argType };
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethod(name, flags, null, args, null);
                if (m != null) break;
            }
            _methods[(type, name)] = m;
            return m;
        }

        internal static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name, null);
            return m == null ? null : Invoke(m, mb, NoArgs);
        }

        internal static object Call(MonoBehaviour mb, string name, bool arg)
        {
            MethodInfo m = Find(mb.GetType(), name, typeof(bool));
            return m == null ? null : Invoke(m, mb, new object[] { arg });
        }

        private static object Invoke(MethodInfo m, MonoBehaviour mb, object[] args)
        {
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Engine.Report(e.InnerException ?? e);
                return null;
            }
        }

        // The object has just become active in the hierarchy: Awake (once) and OnEnable for its behaviours, then
        // the same for its active children.
        internal static void Activate(GameObject go)
        {
            if (!go.inScene || go._destroyed) return;
            for (int i = 0; i < go.components.Count; i++)
            {
                if (!go.activeInHierarchy || go._destroyed) return;
                Wake(go.components[i]);
            }
            foreach (Transform child in go.transform._children.ToArray())
            {
                if (child._parent == go.transform && child.gameObject._activeSelf && go.activeInHierarchy) Activate(child.gameObject);
            }
        }

        // Awake (once) and OnEnable for one component of an active object.
        internal static void Wake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb._destroyed) return;
            GameObject go = mb._gameObject;
            if (!mb._awoken)
            {
                mb._awoken = true;
                Call(mb, "Awake");
            }
            if (mb._enabled && !mb._onEnableCalled && !mb._destroyed && go.activeInHierarchy)
            {
                mb._onEnableCalled = true;
                Call(mb, "OnEnable");
                Engine.QueueStart(mb);
            }
        }

        // The object has just stopped being active in the hierarchy: OnDisable for its enabled behaviours and their
        // coroutines stop; the same for its children.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null) continue;
                Coroutines.StopAll(mb);
                if (mb._onEnableCalled)
                {
                    mb._onEnableCalled = false;
                    Call(mb, "OnDisable");
                }
            }
            foreach (Transform child in go.transform._children.ToArray()) Deactivate(child.gameObject);
        }

        // After SetActive or SetParent: wake or put to sleep what changed.
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (!go.inScene || Engine.Deferred || go._destroyed) return;
            bool nowActive = go.activeInHierarchy;
            if (!wasActive && nowActive) Activate(go);
            else if (wasActive && !nowActive) Deactivate(go);
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            ActiveChanged(go, wasActive);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb._gameObject == null || !mb._gameObject.inScene || Engine.Deferred) return;
            if (!mb._awoken || mb._destroyed || !mb._gameObject.activeInHierarchy) return;
            if (mb._enabled && !mb._onEnableCalled)
            {
                mb._onEnableCalled = true;
                Call(mb, "OnEnable");
                Engine.QueueStart(mb);
            }
            else if (!mb._enabled && mb._onEnableCalled)
            {
                mb._onEnableCalled = false;
                Call(mb, "OnDisable");
            }
        }

        // Destroys now: OnDisable, then OnDestroy (for behaviours that woke), then the object compares equal to null.
        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                Deactivate(go);
                DestroyTree(go);
                go.transform.SetParentQuiet(null);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    UnityEngine.Debug.LogError("Destroying the Transform component of '" + c.name + "' is not allowed.");
                    return;
                }
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Coroutines.StopAll(mb);
                    if (mb._onEnableCalled)
                    {
                        mb._onEnableCalled = false;
                        Call(mb, "OnDisable");
                    }
                    if (mb._awoken) Call(mb, "OnDestroy");
                }
                c._gameObject.components.Remove(c);
                c._destroyed = true;
                return;
            }
            obj._destroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb._awoken && !mb._destroyed) Call(mb, "OnDestroy");
            }
            foreach (Transform child in go.transform._children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components) c._destroyed = true;
            go._destroyed = true;
        }
    }
}
