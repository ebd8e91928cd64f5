// Runs the engine stand-in's coroutines. StartCoroutine runs the routine to its first yield at once; then it waits
// for what it yielded: null (next frame), WaitForSeconds (scaled time), WaitForEndOfFrame, a nested IEnumerator
// (run inline, CustomYieldInstruction included), a Coroutine (until it ends) or an AsyncOperation (until done).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace StandIn
{
    internal static class Coroutines
    {
        private const int NextFrame = 0, Seconds = 1, EndOfFrame = 2, OtherCoroutine = 3, Operation = 4;

        private static readonly List<Coroutine> _all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                UnityEngine.Debug.LogError("StartCoroutine: the routine is null.");
                return null;
            }
            if (owner._destroyed || !owner.gameObject.activeInHierarchy)
            {
                UnityEngine.Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.routine = routine;
            co.stack.Add(routine);
            _all.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in _all)
            {
                if (ReferenceEquals(co.owner, owner) && co.routine == routine) co.done = true;
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in _all)
            {
                if (ReferenceEquals(co.owner, owner)) co.done = true;
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine co in _all) co.done = true;
            _all.Clear();
        }

        // Resumes every coroutine whose wait is over: the ordinary pass after Update, or the end-of-frame pass.
        internal static void Resume(bool endOfFrame)
        {
            int n = _all.Count;
            for (int i = 0; i < n && i < _all.Count; i++)
            {
                Coroutine co = _all[i];
                if (co.done) continue;
                if (co.owner._destroyed)
                {
                    co.done = true;
                    continue;
                }
                if (Ready(co, endOfFrame)) Advance(co);
            }
            _all.RemoveAll(co => co.done);
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            switch (co.waitKind)
            {
                case EndOfFrame: return endOfFrame && Engine.frame >= co.waitFrame;
                case NextFrame: return !endOfFrame && Engine.frame >= co.waitFrame;
                case Seconds: return !endOfFrame && Engine.frame >= co.waitFrame && Time.time >= co.waitUntil;
                case OtherCoroutine: return !endOfFrame && co.waitCoroutine.done;
                case Operation: return !endOfFrame && co.waitOperation.isDone;
            }
            return false;
        }

        private static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack[co.stack.Count - 1];
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                    co.done = true;
                    return;
                }
                if (co.done) return;
                if (!more)
                {
                    co.stack.RemoveAt(co.stack.Count - 1);
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                co.waitFrame = Engine.frame + 1;
                if (y is WaitForSeconds)
                {
                    co.waitKind = Seconds;
                    co.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
                }
                else if (y is WaitForEndOfFrame)
                {
                    co.waitKind = EndOfFrame;
                    if (!Engine.inEndOfFrame) co.waitFrame = Engine.frame;
                }
                else if (y is Coroutine)
                {
                    co.waitKind = OtherCoroutine;
                    co.waitCoroutine = (Coroutine)y;
                }
                else if (y is AsyncOperation)
                {
                    co.waitKind = Operation;
                    co.waitOperation = (AsyncOperation)y;
                }
                else if (y is IEnumerator)
                {
                    co.stack.Add((IEnumerator)y);
                    continue;
                }
                else
                {
                    co.waitKind = NextFrame;
                }
                return;
            }
        }
    }
}
