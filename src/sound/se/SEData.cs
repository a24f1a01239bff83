/*
 * Queued effect request holding a SoundEffect with its volume, pitch and pan. SEManager calls
 * Play(volumeRatio) to fire it.
 */
using Microsoft.Xna.Framework.Audio;

namespace SharedProject1.sound.se
{
    /// <summary>
		/// SEは同時の大音量抑制のためにPlayメソッドではなくここに格納する
    /// </summary>
    class SEData : ISEData
    {
        private readonly SoundEffect se;
        private readonly float normalVolume;
        private readonly float pitch;
        private readonly float pan;

        public SEData(SoundEffect se, float volume, float pitch, float pan)
        {
            this.se = se;
            this.normalVolume = volume;
            this.pitch = pitch;
            this.pan = pan;
        }

        public void Play()
        {
            se.Play(normalVolume, pitch, pan);
        }

        public void Play(float volumeRatio)
        {
            // The crowding ratio scales the stored volume. For example, 0.7 times a ratio of 0.5
            // plays at 0.35. Pitch and pan are passed through unchanged.
            se.Play(volumeRatio * normalVolume, pitch, pan);
        }
    }
}
