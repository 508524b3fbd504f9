/*
 * Plays pooled one-shot sound effects and shuffled background music from a single SoundController
 * that persists across scenes. SoundData pairs a sound type with its clips and volume. Play looks
 * up the entry, takes a SoundEffect from the pool and plays a random clip. Mixer volumes are set
 * from stored on/off flags at start, and every left mouse press plays the click sound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Pool;
using Sound;
using Utils;

namespace Sound
{
    [System.Serializable]
    public class SoundData
    {
        public SoundType type;

        public List<AudioClip> clips = new List<AudioClip>();

        [Range(0f, 1f)]
        public float volume = 1f;

        public AudioClip GetClip()
        {
            // Shuffling and then taking the first entry picks a random clip; the list must not be
            // empty.
            ListReshuffle.Shuffle(clips);

            return clips[0];
        }
    }

    public partial class SoundController : MonoBehaviour
    {
        public static SoundController Instance;

        [SerializeField]
        private GameObject _soundPrefab;

        [SerializeField]
        private List<SoundData> _sounds = new List<SoundData>();

        [SerializeField]
        private AudioMixer _mixer;

        [SerializeField]
        private AudioSource _musicSource;

        [SerializeField]
        private List<AudioClip> musicClips = new List<AudioClip>();

        private ObjectPool<SoundEffect> _pool;

        private void Awake()
        {
            // Any later instance destroys itself and returns before building a pool, so the first
            // one keeps Instance.
            if (Instance != null && Instance != this)
            {
                Destroy(gameObject);
                return;
            }

            // Starts with room for two effects per configured sound type.
            _pool = new ObjectPool<SoundEffect>(
                CreatePoolItem,
                GetPoolItem,
                ReleasePoolItem,
                defaultCapacity: _sounds.Count * 2
            );

            DontDestroyOnLoad(gameObject);
            Instance = this;
        }

        private void Start()
        {
            LoadAudioSettings();
            PlayMusic();
        }

        private void LateUpdate()
        {
            if (Input.GetMouseButtonDown(0))
            {
                Play(SoundType.Click);
            }
        }

        private void LoadAudioSettings()
        {
            // Flags default to 1, meaning on. On maps to 0 dB and off to -80 dB.
            _mixer.SetFloat("musicVolume", PlayerPrefs.GetInt("musicEnabled", 1) == 1 ? 0 : -80);
            _mixer.SetFloat("soundVolume", PlayerPrefs.GetInt("soundEnabled", 1) == 1 ? 0 : -80);
        }

        public void Play(SoundType type)
        {
            var soundData = _sounds.Find(x => x.type == type);
            var soundEffect = _pool.Get();
            soundEffect.Play(soundData.GetClip(), soundData.volume);
        }

        public void PlayMusic()
        {
            ListReshuffle.Shuffle(musicClips);

            _musicSource.clip = musicClips[0];
            _musicSource.Play();
        }

        public void StopGameMusic()
        {
            _musicSource.Stop();
        }

        /// <summary>
        /// Pool hooks: taken effects are activated, and released ones are deactivated so they can
        /// be reused.
        /// </summary>
        private void GetPoolItem(SoundEffect item)
        {
            item.gameObject.SetActive(true);
        }

        private void ReleasePoolItem(SoundEffect item)
        {
            item.gameObject.SetActive(false);
        }
    }
}
