// Stand-in for the Unity engine's audio, object pool and scene manager: no engine can be had here.
// There is no sound device, so the audio objects keep a record of what they were told.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>
    /// Keeps the exposed parameters it was given.
    /// </summary>
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return parameters.TryGetValue(name, out value);
        }
    }
}

namespace UnityEngine.Pool
{
    /// <summary>
    /// Hands out released items before it creates new ones.
    /// </summary>
    public class ObjectPool<T> where T : class
    {
        private readonly Stack<T> free;
        private readonly System.Func<T> createFunc;
        private readonly System.Action<T> actionOnGet;
        private readonly System.Action<T> actionOnRelease;

        public ObjectPool(System.Func<T> createFunc, System.Action<T> actionOnGet = null, System.Action<T> actionOnRelease = null, int defaultCapacity = 10)
        {
            this.createFunc = createFunc;
            this.actionOnGet = actionOnGet;
            this.actionOnRelease = actionOnRelease;
            free = new Stack<T>(defaultCapacity);
        }

        public T Get()
        {
            T item = free.Count > 0 ? free.Pop() : createFunc();
            actionOnGet?.Invoke(item);
            return item;
        }

        public void Release(T element)
        {
            actionOnRelease?.Invoke(element);
            free.Push(element);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }

        /// <summary>
        /// Every root object, those kept on load too, in the order they were made.
        /// </summary>
        public GameObject[] GetRootGameObjects()
        {
            return FrameRunner.objects.FindAll(x => x.transform.parent == null).ToArray();
        }
    }

    /// <summary>
    /// There is one scene: the host registers the builder that LoadScene runs again.
    /// </summary>
    public static class SceneManager
    {
        internal static bool loadPending;
        internal static System.Action builder;

        public static void RegisterScene(System.Action build)
        {
            builder = build;
        }

        public static Scene GetActiveScene()
        {
            return new Scene();
        }

        /// <summary>
        /// At the end of the frame destroys every object not kept on load and builds the scene
        /// again.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            loadPending = true;
        }
    }
}
