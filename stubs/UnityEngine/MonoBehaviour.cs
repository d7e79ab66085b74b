// Plain stand-in for Unity's MonoBehaviour: lifecycle messages, coroutines and invokes, run by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal int waitFrame;
        internal float waitUntil;
        internal Coroutine waitFor;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Coroutine> routines = new List<Coroutine>();
        internal List<Tuple<string, float, float>> invokes = new List<Tuple<string, float, float>>();

        internal override Component CloneTo(GameObject owner)
        {
            MonoBehaviour b = (MonoBehaviour)base.CloneTo(owner);
            b.awoken = b.started = false;
            b.routines = new List<Coroutine>();
            b.invokes = new List<Tuple<string, float, float>>();
            return b;
        }

        internal bool Runs { get { return enabled && !destroyed && go.activeInHierarchy; } }

        internal void Enable()
        {
            if (!awoken)
            {
                awoken = true;
                Host.Guard(() => GameObject.Call(this, "Awake", null, false));
            }
            Host.Guard(() => GameObject.Call(this, "OnEnable", null, false));
        }

        internal void Disable()
        {
            routines.Clear();
            Host.Guard(() => GameObject.Call(this, "OnDisable", null, false));
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine };
            routines.Add(c);
            Step(c);
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator routine = (IEnumerator)GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                .First(m => m.Name == methodName && m.GetParameters().Length == 0).Invoke(this, null);
            Coroutine c = StartCoroutine(routine);
            c.methodName = methodName;
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            routines.RemoveAll(c => c.methodName == methodName);
        }

        public void StopAllCoroutines()
        {
            routines.Clear();
        }

        // Runs the routine to its next yield and notes what it waits for.
        void Step(Coroutine c)
        {
            bool more = false;
            Host.Guard(() => more = c.routine.MoveNext());
            if (!more)
            {
                c.done = true;
                routines.Remove(c);
                return;
            }
            object y = c.routine.Current;
            // Any yielded value other than WaitForSeconds or Coroutine only waits one frame here.
            // A yielded IEnumerator is not run as a nested routine, as Unity runs it, and
            // WaitForEndOfFrame resumes next frame rather than at the end of the current one.
            c.waitFrame = Time.frameCount + 1;
            c.waitUntil = y is WaitForSeconds ? Time.time + ((WaitForSeconds)y).seconds : 0;
            c.waitFor = y as Coroutine;
        }

        internal void RunCoroutines()
        {
            foreach (Coroutine c in routines.ToList())
            {
                if (!routines.Contains(c) || !Runs) continue;
                if (Time.frameCount >= c.waitFrame && Time.time >= c.waitUntil && (c.waitFor == null || c.waitFor.done))
                {
                    Step(c);
                }
            }
        }

        public void Invoke(string methodName, float time)
        {
            invokes.Add(Tuple.Create(methodName, Time.time + time, -1f));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(Tuple.Create(methodName, Time.time + time, repeatRate));
        }

        public void CancelInvoke(string methodName)
        {
            invokes.RemoveAll(i => i.Item1 == methodName);
        }

        internal void RunInvokes()
        {
            foreach (var i in invokes.ToList())
            {
                if (!invokes.Contains(i) || i.Item2 > Time.time || destroyed) continue;
                invokes.Remove(i);
                if (i.Item3 >= 0) invokes.Add(Tuple.Create(i.Item1, i.Item2 + Math.Max(i.Item3, 0.001f), i.Item3));
                Host.Guard(() => GameObject.Call(this, i.Item1, null, false));
            }
        }
    }
}
