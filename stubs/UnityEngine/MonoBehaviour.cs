// Stand-in for the Unity engine's MonoBehaviour: messages found by name, coroutines and Invoke,
// run by the Engine frame loop. Not Unity's code; written from the game's callers.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal float wakeAt;
        internal int wakeFrame;
        internal bool endOfFrame, done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        internal void ResetState()
        {
            awoken = started = false;
            coroutines = new List<Coroutine>();
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return Begin((IEnumerator)m.Invoke(this, null), methodName);
        }

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = this, routine = routine, methodName = methodName };
            coroutines.Add(co);
            Engine.Resume(co);
            return co;
        }

        public void StopCoroutine(IEnumerator routine) { coroutines.ForEach(c => { if (c.routine == routine) c.done = true; }); }
        public void StopAllCoroutines() { coroutines.ForEach(c => c.done = true); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
    }
}
