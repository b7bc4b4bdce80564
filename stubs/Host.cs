// Stand-in for Unity's player loop: the host (player/) gives the scenes by name and build index,
// and this runs their scripts frame by frame, with coroutines, invokes and the phone's inputs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
    public static class Host
    {
        private class Invoke
        {
            public MonoBehaviour owner;
            public string method;
            public float due, rate;
        }

        // The scenes in build order: each name with what builds its objects and scripts.
        public static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static bool quit;
        internal static int level;
        internal static int? next;
        internal static bool escape;
        internal static AndroidJavaProxy dialog;
        internal static System.Threading.Thread main;
        private static bool escapePressed;
        private static int frame;
        private static float clock;
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        private static readonly List<Coroutine> routines = new List<Coroutine>();
        private static readonly List<Invoke> invokes = new List<Invoke>();

        // Starts the app at its first scene, with the stored PlayerPrefs.
        public static void Boot()
        {
            PlayerPrefs.Load();
            main = System.Threading.Thread.CurrentThread;
            quit = false;
            dialog = null;
            Load(0);
        }

        // True while a scene or script is about to start, or a coroutine waits for a request.
        public static bool Busy
        {
            get { return next != null || behaviours.Any(b => Live(b) && !started.Contains(b)) || routines.Any(r => r.routine.Current is WWW); }
        }

        public static void PressEscape()
        {
            escapePressed = true;
        }

        // Answers the open date dialog, as the phone's listener does on its UI thread (month counted
        // from 0), logging what it throws.
        public static void PickDate(DateTime date)
        {
            AndroidJavaProxy listener = dialog;
            dialog = null;
            if (listener == null)
            {
                Console.WriteLine("no date dialog is open");
                return;
            }
            System.Threading.Thread ui = new System.Threading.Thread(() =>
            {
                try
                {
                    listener.Invoke("onDateSet", new object[] { null, date.Year, date.Month - 1, date.Day });
                }
                catch (TargetInvocationException e)
                {
                    Debug.Log(e.InnerException);
                }
            });
            ui.Start();
            ui.Join();
        }

        public static void Frame()
        {
            frame++;
            clock += Time.deltaTime;
            escape = escapePressed;
            escapePressed = false;
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (Live(b) && started.Add(b)) Call(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (Live(b)) Call(b, "Update");
            }
            foreach (Coroutine r in routines.ToArray())
            {
                WWW www = r.routine.Current as WWW;
                if (routines.Contains(r) && r.frame < frame && (www == null || www.isDone)) Step(r);
            }
            foreach (Invoke i in invokes.ToArray())
            {
                if (invokes.Contains(i) && i.due <= clock)
                {
                    i.due += i.rate;
                    Call(i.owner, i.method);
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                // OnGUI runs once per frame here, while Unity calls it several times per frame,
                // once for each GUI event such as layout and repaint.
                if (Live(b)) Call(b, "OnGUI");
            }
            escape = false;
            if (next != null)
            {
                Load(next.Value);
            }
        }

        // Calls a script's method by name, logging what it throws as Unity does.
        public static void Call(MonoBehaviour b, string method)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m == null) return;
            try
            {
                // A Start that returns IEnumerator is invoked here, but its enumerator is dropped,
                // so it never runs as a coroutine, unlike Unity, which runs such a Start as one.
                m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        internal static void Awake(MonoBehaviour b)
        {
            behaviours.Add(b);
            Call(b, "Awake");
            Call(b, "OnEnable");
        }

        internal static void Remove(GameObject o)
        {
            objects.Remove(o);
            behaviours.RemoveAll(b => b.gameObject == o);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine r = new Coroutine { owner = owner, routine = routine };
            routines.Add(r);
            Step(r);
            return r;
        }

        internal static void InvokeRepeating(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new Invoke { owner = owner, method = method, due = clock + time, rate = rate });
        }

        private static bool Live(MonoBehaviour b)
        {
            // Only the object's own activeSelf counts here, while Unity also needs every parent
            // active and the behaviour enabled before it calls Update or OnGUI.
            return behaviours.Contains(b) && b.gameObject.activeSelf;
        }

        private static void Step(Coroutine r)
        {
            r.frame = frame;
            try
            {
                if (r.routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            routines.Remove(r);
        }

        // The old scene's objects, coroutines and invokes end; static fields stay.
        private static void Load(int index)
        {
            next = null;
            // The old scene's scripts get no OnDisable or OnDestroy call here, unlike Unity's
            // scene load.
            objects.Clear();
            behaviours.Clear();
            started.Clear();
            routines.Clear();
            invokes.Clear();
            EventSystems.EventSystem.current.currentSelectedGameObject = null;
            level = index;
            scenes[index].Value();
        }
    }
}
