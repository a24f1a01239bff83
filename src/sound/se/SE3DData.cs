/*
 * Queued effect that plays at a simulated 3D position. Each Play creates a listener and emitter at
 * the stored positions, makes a new SoundEffectInstance, applies 3D to it, then sets the volume to
 * the stored volume times the crowding ratio from SEManager before starting it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace SharedProject1.sound.se
{
    /// <summary>
    /// SEの音量を聴覚位置、発火位置をもとに変動する場合
    /// </summary>
    [System.Obsolete]
    class SE3DData : ISEData
    {
        private readonly SoundEffect se;
        private readonly float normalVolume;
        private readonly Vector3 listenerPos;
        private readonly Vector3 emitterPos;

        public SE3DData(SoundEffect se, float volume, Vector3 listenerPos, Vector3 emitterPos)
        {
            this.se = se;
            this.normalVolume = volume;
            this.listenerPos = listenerPos;
            this.emitterPos = emitterPos;
        }

        public void Play(float volumeRatio)
        {
            // 聴覚位置
            AudioListener audioListener = new AudioListener();
            audioListener.Position = this.listenerPos;

            // 発音位置
            AudioEmitter audioEmitter = new AudioEmitter();
            audioEmitter.Position = this.emitterPos;

            // 効果音を発生させる前に上記の効果を施す
            SoundEffectInstance seInstance = this.se.CreateInstance();
            seInstance.Apply3D(audioListener, audioEmitter);
            seInstance.Volume = normalVolume * volumeRatio;
            seInstance.Play();
        }
    }
}
