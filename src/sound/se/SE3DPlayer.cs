/*
 * Converts 2D game positions into 3D listener and emitter positions and queues an SE3DData. The
 * volume is the user SE ratio times defaultVolume, fixed when the effect is queued.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using System;

namespace SharedProject1.sound.se
{
    [Obsolete]
    class SE3DPlayer
    {
        private readonly SoundEffect se;
        private readonly IVolume volumeData;
        private readonly SEManager seManager;
        private readonly float defaultVolume;

        public SE3DPlayer(SoundEffect se, IVolume volumeData, SEManager seManager, float defaultVolume = 1.0f)
        {
            this.se = se;
            this.volumeData = volumeData;
            this.seManager = seManager;
            this.defaultVolume = defaultVolume;
        }

        public void Play(Vector2 listenerPos, Vector2 emitterPos, bool gravityInvert)
        {
            int invertNum = gravityInvert ? -1 : 1;
            // Both positions are negated when gravity is inverted and divided by 450. The listener
            // sits 16 units out on z, the emitter on the plane. For example, listener (900, 450)
            // becomes (2, 1, about 0.036).
            Vector3 listenerPosThreeDim = new Vector3(invertNum * listenerPos, 16) * 1 / 450;
            Vector3 emitterPosThreeDim = new Vector3(invertNum * emitterPos, 0) * 1 / 450;
            float volume = volumeData.SEVolumeRatio * defaultVolume;
            SE3DData data = new SE3DData(this.se, volume, listenerPosThreeDim, emitterPosThreeDim);
            seManager.Add(data);
        }
    }
}
