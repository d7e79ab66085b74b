// Plain stand-in for Unity's player loop, Time and Input. Host is the host API (not Unity's): it
// resets the engine and runs frames: Start, fixed steps (FixedUpdate, then physics), Update,
// invokes, coroutines, LateUpdate, then end-of-frame destroys and level loads.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Plain settable fields here, where Unity's time, deltaTime, fixedTime and frameCount are
        /// read-only properties.
        /// </summary>
        public static float time, deltaTime, fixedTime, timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        /// <summary>
        /// Only position, deltaPosition and phase exist; Unity's Touch also carries fingerId,
        /// tapCount, deltaTime and more.
        /// </summary>
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
        // Host API: a touch at a screen position in a phase.
        public Touch(Vector2 position, TouchPhase phase, Vector2 deltaPosition = default(Vector2))
        {
            this.position = position;
            this.phase = phase;
            this.deltaPosition = deltaPosition;
        }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only these keys exist and their numeric values are not Unity's, so casting a KeyCode to
        /// or from int differs from Unity.
        /// </summary>
        A, C, D, E, F, K, L, M, Q, R, U, Y, Z, Delete, Plus, Minus, KeypadPlus, KeypadMinus,
        UpArrow, DownArrow, LeftArrow, RightArrow, LeftControl, RightControl
    }

    public static class Input
    {
        static Touch[] touches = new Touch[0], nextTouches = new Touch[0];
        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();

        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        // Host API: the touches and keys of the next frame.
        public static void SetTouches(params Touch[] next) { nextTouches = next; }
        public static void PressKey(KeyCode key) { nextKeys.Add(key); }

        internal static void NextFrame()
        {
            touches = nextTouches;
            keys = nextKeys;
            nextTouches = new Touch[0];
            nextKeys = new HashSet<KeyCode>();
        }
    }

    public static class Host
    {
        public const float FrameTime = 1 / 60f;
        // Errors and exceptions logged while running, as Unity's console would show them.
        public static readonly List<string> Errors = new List<string>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static string pendingLevel;

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return GameObject.all.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.Runs && b.started) Guard(() => GameObject.Call(b, message, null, false));
            }
        }

        static void StartPending()
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.Runs && !b.started)
                {
                    b.started = true;
                    Guard(() => GameObject.Call(b, "Start", null, false));
                }
            }
        }

        public static void RunFrames(int frames)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void RunSeconds(float seconds)
        {
            RunFrames((int)Math.Ceiling(seconds / FrameTime - 0.001f));
        }

        static void Frame()
        {
            Time.frameCount++;
            Input.NextFrame();
            // Every frame lasts exactly 1/60 s scaled by timeScale, where Unity measures real
            // elapsed time; with timeScale 0 time stops and no fixed step runs.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            StartPending();
            float frameTime = Time.time, frameDelta = Time.deltaTime;
            while (Time.fixedTime + Time.fixedDeltaTime <= frameTime + 1e-5f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.time = Time.fixedTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Each("FixedUpdate");
                Guard(() => Physics.Step(Time.fixedDeltaTime));
            }
            Time.time = frameTime;
            Time.deltaTime = frameDelta;
            StartPending();
            Each("Update");
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.destroyed && b.gameObject.activeInHierarchy) b.RunInvokes();
            }
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.destroyed && b.gameObject.activeInHierarchy) b.RunCoroutines();
            }
            Each("LateUpdate");
            foreach (Object o in pendingDestroy.ToList()) DestroyNow(o);
            pendingDestroy.Clear();
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                foreach (GameObject g in GameObject.all.ToList())
                {
                    if (g.transform.parent == null && !g.keep) DestroyNow(g);
                }
                Application.Load(level);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (!Object.IsAlive(o)) return;
            GameObject go = o as GameObject;
            if (go == null)
            {
                Component c = (Component)o;
                if (c is MonoBehaviour && c.gameObject.activeInHierarchy) ((MonoBehaviour)c).Disable();
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            go.ForEachBehaviour(true, b => b.Disable());
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            GameObject.all.Remove(go);
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        // Every object destroyed (OnDisable called), then time, input, prefs and registries cleared.
        public static void Reset()
        {
            foreach (GameObject g in GameObject.all.ToList())
            {
                if (g.transform.parent == null) DestroyNow(g);
            }
            GameObject.all.Clear();
            pendingDestroy.Clear();
            pendingLevel = null;
            Errors.Clear();
            Time.time = Time.deltaTime = Time.fixedTime = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            Input.SetTouches();
            Input.NextFrame();
            // Seeded with 1 on every reset so runs repeat, unlike Unity, which seeds its generator
            // anew at each start.
            Random.rng = new System.Random(1);
            PlayerPrefs.DeleteAll();
            Resources.prefabs.Clear();
            Application.Reset();
            Physics.Reset();
            StandIns.Reset();
        }
    }
}
