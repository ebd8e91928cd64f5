// Stand-in for Unity's UnityEngine.Events.UnityEvent<T0> and UnityAction<T0>: an event with runtime listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Invoke calls listeners in the order added; unlike Unity's UnityEvent, none can be removed.
    /// </summary>
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            _listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in _listeners.ToArray()) call(arg0);
        }
    }
}
