// Stand-in for the Unity engine (MonoBehaviour and coroutines): no engine can be had here.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// A script component; its Awake, OnEnable, Start, Update, LateUpdate, OnDisable and OnDestroy
    /// are found by name and called by the frame runner.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool enabledCalled;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            FrameRunner.coroutines.Add(coroutine);
            FrameRunner.Step(coroutine);
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            FrameRunner.coroutines.ForEach(x => x.done |= ReferenceEquals(x.owner, this));
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;
        internal long lastFrame;
        internal bool done;
    }

    /// <summary>
    /// Resumes a coroutine after that many seconds of game time.
    /// </summary>
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// There is no time scale here, so it waits on the game clock as WaitForSeconds does.
    /// </summary>
    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float time) : base(time)
        {
        }
    }
}
