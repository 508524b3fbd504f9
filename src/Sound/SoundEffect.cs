/*
 * Plays one clip on its own AudioSource and, once the clip's length has passed, hands itself to a
 * callback its owner registered.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Sound
{
    [RequireComponent(typeof(AudioSource))]
    public class SoundEffect : MonoBehaviour
    {
        private UnityAction<SoundEffect> _onDestroy;

        private AudioSource _source;

        public void Play(AudioClip clip, float volume)
        {
            // The AudioSource is looked up on first use and cached for later plays.
            if (!_source)
            {
                _source = GetComponent<AudioSource>();
            }

            _source.clip = clip;
            _source.volume = volume;

            _source.Play();

            StartCoroutine(DestroyWithDelay(clip.length));
        }

        public void SetDestroyCallback(UnityAction<SoundEffect> onDestroy)
        {
            _onDestroy = onDestroy;
        }

        private IEnumerator DestroyWithDelay(float delay)
        {
            // Real-time wait, so scaled or paused game time does not delay the callback. Nothing
            // happens if no callback was set.
            yield return new WaitForSecondsRealtime(delay);
            _onDestroy?.Invoke(this);
        }
    }
}
