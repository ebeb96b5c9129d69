// Stand-in for the Unity engine (UnityEngine.MonoBehaviour and coroutines): StartCoroutine/StopCoroutine, Invoke, yield instructions.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, live;

        // The first segment runs at once; the rest is resumed by the engine's frames.
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            if (Engine.FindMethod(GetType(), methodName) == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var e = Engine.Send(this, methodName, value) as IEnumerator;
            return e != null ? Engine.StartRoutine(this, e, methodName) : null;
        }
        // Stops only the coroutines started by this name.
        public void StopCoroutine(string methodName) { Engine.StopRoutines(this, methodName); }
        public void StopAllCoroutines() { Engine.StopRoutines(this, null); }

        public void Invoke(string methodName, float time)
        {
            // A delay of zero or less calls the method at once, inside Invoke, unlike Unity, which
            // always queues the call and runs it later in the frame loop.
            if (time <= 0f) Engine.Send(this, methodName);
            else Engine.StartRoutine(this, Delayed(methodName, time), null, true);
        }
        IEnumerator Delayed(string methodName, float time) { yield return new WaitForSeconds(time); Engine.Send(this, methodName); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator it;
        internal string name;
        internal bool invoke, done, eof;
        internal int readyFrame;
        internal double until;
        internal Coroutine wait;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
