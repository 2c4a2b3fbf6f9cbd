using Assets.Source.Patterns;
using UnityEngine;

namespace Assets.Source.Core.Managers
{
    /// <summary>
    /// Plays the game's sounds: one-shots on the effects source and the engine loop's volume.
    /// </summary>
    public class AudioManager : Singleton<AudioManager>
    {
        public AudioSource EffectsSource;
        public AudioSource EngineSource;
        public float EngineMaxVolume = 1f;

        public AudioClip AsteroidExplosion;
        public AudioClip PlayerPickedUpHealth;
        public AudioClip PlayerPickedUpAlien;
        public AudioClip ShipShoot;

        public void PlayAsteroidExplosion() => EffectsSource.PlayOneShot(AsteroidExplosion);

        public void PlayPlayerPickedUpHealth() => EffectsSource.PlayOneShot(PlayerPickedUpHealth);

        public void PlayPlayerPickedUpAlien() => EffectsSource.PlayOneShot(PlayerPickedUpAlien);

        public void PlayShipShoot() => EffectsSource.PlayOneShot(ShipShoot);

        /// <summary>
        /// Input strength 0..1 sets the engine loop from silent to EngineMaxVolume.
        /// </summary>
        public void UpdateShipEngineVolume(float input)
        {
            EngineSource.volume = Mathf.Clamp01(input) * EngineMaxVolume;
        }
    }
}
