// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour: the parts of a GameObject. The engine
// calls a MonoBehaviour's Awake, OnEnable, Start, Update, ... by name (StandIn/LifeCycle.cs); coroutines run in
// StandIn/Coroutines.cs.
using System.Collections;
using StandIn;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject { get { return _gameObject; } }

        public Transform transform { get { return _gameObject.transform; } }

        internal override string GetName() { return _gameObject != null ? _gameObject.name : base.GetName(); }

        internal override void SetName(string value)
        {
            if (_gameObject != null) _gameObject.name = value;
            else base.SetName(value);
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return _gameObject.GetComponentsOnSelf<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                LifeCycle.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && _gameObject != null && !_destroyed && _gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;        // Awake has run
        internal bool _onEnableCalled; // OnEnable has run and OnDisable not since
        internal bool _started;       // Start has run
        internal bool _startQueued;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutines.Stop(this, routine);
        }
    }
}
