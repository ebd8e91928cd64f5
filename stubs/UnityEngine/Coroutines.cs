// Stand-in for Unity's coroutine types: UnityEngine.YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame,
// CustomYieldInstruction and AsyncOperation. StandIn/CoroutineRunner.cs runs them.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;             // the enumerator given to StartCoroutine
        internal readonly System.Collections.Generic.List<IEnumerator> stack = new System.Collections.Generic.List<IEnumerator>();
        internal bool done;
        internal int waitKind;                    // see StandIn.Coroutines
        internal int waitFrame;
        internal float waitUntil;
        internal Coroutine waitCoroutine;
        internal AsyncOperation waitOperation;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // An enumerator that keeps its coroutine waiting while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool _isDone;

        public bool isDone { get { return _isDone; } }
    }
}
