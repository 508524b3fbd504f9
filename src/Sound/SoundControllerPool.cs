using UnityEngine;

namespace Sound
{
    public partial class SoundController
    {
        /// <summary>
        /// New sound effects live under the controller, which survives scene reloads, and go back
        /// to the pool when their clip ends.
        /// </summary>
        private SoundEffect CreatePoolItem()
        {
            var soundEffect = Instantiate(_soundPrefab, transform).GetComponent<SoundEffect>();
            soundEffect.SetDestroyCallback(_pool.Release);
            return soundEffect;
        }
    }
}
