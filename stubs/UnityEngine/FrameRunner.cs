// Stand-in for the Unity engine's player loop: the host runs the frames and the game clock.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs frames for the host: Start, Update, coroutines, LateUpdate, then pending destroys and
    /// scene loads. The game clock moves only here.
    /// </summary>
    public static class FrameRunner
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(Object target, double due)> destroys = new List<(Object, double)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static long frame;

        /// <summary>
        /// Seconds of game time since the runner began.
        /// </summary>
        public static double time { get; private set; }

        public static void RunFrame(float seconds)
        {
            frame++;
            // The host picks each frame's length, so game time moves exactly by the given seconds.
            // In Unity the frame time comes from the real clock.
            time += seconds;
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.enabledCalled && !behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }

            CallAll("Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.done && coroutine.lastFrame < frame && time >= coroutine.resumeAt)
                {
                    Step(coroutine);
                }
            }

            coroutines.RemoveAll(x => x.done);
            CallAll("LateUpdate");
            Input.mouseClicked = false;
            DestroyDue();
            if (SceneManager.loadPending)
            {
                SceneManager.loadPending = false;
                objects.Where(x => x.transform.parent == null && !x.keptOnLoad).ToList().ForEach(DestroyNow);
                SceneManager.builder?.Invoke();
                DestroyDue();
                // The new scene starts in a frame of its own before it is first drawn.
                RunFrame(0f);
            }
        }

        /// <summary>
        /// Destroys every object at once and starts the clock again from zero.
        /// </summary>
        public static void Reset()
        {
            objects.Where(x => x.transform.parent == null).ToList().ForEach(DestroyNow);
            coroutines.Clear();
            destroys.Clear();
            SceneManager.loadPending = false;
            time = 0;
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            destroys.Add((target, time + delay));
        }

        private static void DestroyDue()
        {
            foreach (var entry in destroys.ToArray())
            {
                if (time >= entry.due)
                {
                    destroys.Remove(entry);
                    DestroyNow(entry.target);
                }
            }
        }

        private static void DestroyNow(Object target)
        {
            if (!target)
            {
                return;
            }

            var go = target as GameObject;
            var parts = go != null ? Subtree(go).ToList() : new List<GameObject>();
            var dying = go != null ? parts.SelectMany(x => x.components).ToList() : new List<Component> { (Component)target };
            foreach (MonoBehaviour behaviour in dying.OfType<MonoBehaviour>().Where(x => x.enabledCalled))
            {
                behaviour.enabledCalled = false;
                behaviour.StopAllCoroutines();
                Call(behaviour, "OnDisable");
            }

            foreach (MonoBehaviour behaviour in dying.OfType<MonoBehaviour>().Where(x => x.awoken))
            {
                Call(behaviour, "OnDestroy");
            }

            dying.ForEach(x => x.destroyed = true);
            dying.ForEach(x => x.gameObject.components.Remove(x));
            behaviours.RemoveAll(x => x.destroyed);
            parts.ForEach(x => x.destroyed = true);
            objects.RemoveAll(x => x.destroyed);
            go?.transform.Link(null);
        }

        private static IEnumerable<GameObject> Subtree(GameObject go)
        {
            return new[] { go }.Concat(go.transform.children.SelectMany(x => Subtree(x.gameObject)));
        }

        /// <summary>
        /// Brings the life cycle of an object and its children in line with their activity:
        /// Awake on first activation, OnEnable and OnDisable on each change.
        /// </summary>
        internal static void Refresh(GameObject go)
        {
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
            {
                // This stub has no enabled property. Every behaviour on an object that is active
                // in the hierarchy gets OnEnable and, through CallAll, Update. In Unity a
                // component whose enabled is false gets neither, though it still gets Awake.
                if (go.activeInHierarchy && !behaviour.enabledCalled && !behaviour.destroyed)
                {
                    if (!behaviour.awoken)
                    {
                        behaviour.awoken = true;
                        Call(behaviour, "Awake");
                        if (!go.activeInHierarchy)
                        {
                            continue;
                        }
                    }

                    behaviour.enabledCalled = true;
                    Call(behaviour, "OnEnable");
                }
                else if (!go.activeInHierarchy && behaviour.enabledCalled)
                {
                    behaviour.enabledCalled = false;
                    behaviour.StopAllCoroutines();
                    Call(behaviour, "OnDisable");
                }
            }

            foreach (Transform child in go.transform.children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        internal static void Step(Coroutine coroutine)
        {
            coroutine.lastFrame = frame;
            try
            {
                if (!coroutine.routine.MoveNext())
                {
                    coroutine.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                coroutine.done = true;
                return;
            }

            // Only WaitForSeconds delays a coroutine here. Any other yielded value, including a
            // Coroutine, resumes it on the next frame, whereas Unity waits until a yielded
            // Coroutine has finished.
            coroutine.resumeAt = coroutine.routine.Current is WaitForSeconds wait ? time + wait.seconds : time;
        }

        private static void CallAll(string method)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.enabledCalled && behaviour.started)
                {
                    Call(behaviour, method);
                }
            }
        }

        private static void Call(MonoBehaviour behaviour, string name)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                }

                methods[(type, name)] = method;
            }

            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }
}
