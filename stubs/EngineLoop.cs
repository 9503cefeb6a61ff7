// Stand-in for the frame loop that the Unity engine runs: the host builds the scene, then calls RunFrame
// for each frame. Awake, Start and Update are found and called by name, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class EngineLoop
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double resumeAt;
        }

        static readonly List<Routine> routines = new List<Routine>();
        static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        // Scaled time since the scene was loaded.
        static double time;

        public static bool quitRequested { get; internal set; }

        // Every object of the scene, in the order they were made.
        public static IEnumerable<GameObject> Objects => GameObject.all;

        // Empties the world for a new scene; player prefs too, as for a new run.
        public static void Reset()
        {
            GameObject.all.Clear();
            routines.Clear();
            awoken.Clear();
            started.Clear();
            PlayerPrefs.ints.Clear();
            time = 0;
            Time.timeScale = 1f;
            quitRequested = false;
            EventSystem.current = new EventSystem();
        }

        // One frame of the given length, with the given keys down during it.
        public static void RunFrame(float seconds, params string[] keys)
        {
            Input.keysDown.UnionWith(keys);
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            Awaken(GameObject.all.ToList());
            foreach (MonoBehaviour behaviour in Active(GameObject.all.ToList()))
                if (awoken.Contains(behaviour) && started.Add(behaviour)) Call(behaviour, "Start");
            foreach (MonoBehaviour behaviour in Active(GameObject.all.ToList()))
                if (started.Contains(behaviour)) Call(behaviour, "Update");
            foreach (Routine routine in routines.ToList())
            {
                if (!routine.owner || !routine.owner.gameObject.activeInHierarchy) routines.Remove(routine);
                else if (routines.Contains(routine) && time + 1e-6 >= routine.resumeAt) Step(routine);
            }
            Input.keysDown.Clear();
        }

        internal static void Awaken(List<GameObject> objects)
        {
            foreach (MonoBehaviour behaviour in Active(objects))
                if (awoken.Add(behaviour)) Call(behaviour, "Awake");
        }

        // Runs at once to its first yield, as Unity does.
        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        internal static void StopRoutines(MonoBehaviour owner) => routines.RemoveAll(routine => routine.owner == owner);

        static void Step(Routine routine)
        {
            if (!routine.body.MoveNext()) routines.Remove(routine);
            else routine.resumeAt = time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0f);
        }

        // Checked again as each is reached, since an earlier one may hide or destroy it.
        static IEnumerable<MonoBehaviour> Active(List<GameObject> objects) =>
            objects.SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>().Where(b => b && b.gameObject.activeInHierarchy);

        static void Call(MonoBehaviour behaviour, string method) =>
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)
                ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
    }
}
