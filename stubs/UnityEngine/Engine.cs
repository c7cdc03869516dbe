// Stand-in for the Unity engine: the frame loop that the host runs. Each frame advances game
// time by a fixed step, calls Start, then Update, then resumes the coroutines whose wait is over.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Game time of one frame, in seconds.</summary>
        public const double Step = 0.02;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Routine> routines = new List<Routine>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator steps;
            public double wake;
        }

        static long frames;

        /// <summary>Game time since the program began, in seconds.</summary>
        public static double time => frames * Step;

        public static GameObject[] GetRootGameObjects() => objects.Where(o => o.transform.parent == null).ToArray();

        public static void Frame()
        {
            frames++;
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.enabledNow && !behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.enabledNow && behaviour.started)
                {
                    behaviour.Send("Update");
                }
            }
            foreach (Routine routine in routines.ToArray())
            {
                // A small margin so that float waits are not missed by rounding.
                if (routines.Contains(routine) && time >= routine.wake - 1e-5)
                {
                    Resume(routine);
                }
            }
            Input.keys.Clear();
        }

        /// <summary>Runs frames for that much game time.</summary>
        public static void Run(double seconds)
        {
            for (long i = (long)System.Math.Round(seconds / Step); i > 0; i--)
            {
                Frame();
            }
        }

        /// <summary>Ends the program: the scene is destroyed and PlayerPrefs are written.</summary>
        public static void Quit()
        {
            foreach (GameObject root in GetRootGameObjects())
            {
                Remove(root);
            }
            PlayerPrefs.Unload();
        }

        internal static void Resume(Routine routine)
        {
            if (!routine.steps.MoveNext() || !routines.Contains(routine))
            {
                routines.Remove(routine);
                return;
            }
            routine.wake = time + ((routine.steps.Current as WaitForSeconds)?.seconds ?? 0);
        }

        /// <summary>Calls Awake and OnEnable on what has become active, and stops what has not.</summary>
        internal static void Refresh(GameObject gameObject)
        {
            if (!objects.Contains(gameObject))
            {
                return;
            }
            bool active = gameObject.activeInHierarchy;
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                if (active && !behaviour.enabledNow)
                {
                    behaviour.enabledNow = true;
                    if (!behaviour.awake)
                    {
                        behaviour.awake = true;
                        behaviour.Send("Awake");
                    }
                    behaviour.Send("OnEnable");
                }
                else if (!active && behaviour.enabledNow)
                {
                    behaviour.enabledNow = false;
                    routines.RemoveAll(r => r.owner == behaviour);
                }
            }
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        internal static void Remove(GameObject gameObject)
        {
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>())
            {
                behaviour.enabledNow = false;
                routines.RemoveAll(r => r.owner == behaviour);
                behaviours.Remove(behaviour);
                if (behaviour.awake)
                {
                    behaviour.Send("OnDestroy");
                }
            }
            objects.Remove(gameObject);
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                Remove(child.gameObject);
            }
        }
    }
}
