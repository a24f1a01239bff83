/*
 * Front end the game calls to play one effect. Play does not make sound immediately: it computes a
 * volume and queues an SEData in the shared SEManager, which plays it during Sound.Update.
 */
using Microsoft.Xna.Framework.Audio;

namespace SharedProject1.sound.se
{
    /// <summary>
    /// SEの再生に使うクラス
    /// </summary>
    class SEPlayer
    {
        private readonly SoundEffect se;
        private readonly IVolume volumeData;
        private readonly SEManager seManager;
        private readonly float defaultVolume;
        private readonly float defaultPitch;
        private readonly float defaultPan;

        /// <summary>
        /// A three-argument call binds here rather than to the optional-parameter constructor, with
        /// the same defaults of 1, 0 and 0.
        /// </summary>
        public SEPlayer(SoundEffect se, IVolume volumeData, SEManager seManager) : this(se, volumeData, seManager, 1.0f, 0, 0) { }

        public SEPlayer(SoundEffect se, IVolume volumeData, SEManager seManager, float defaultVolume = 1.0f, float defaultPitch = 0, float defaultPan = 0)
        {
            this.se = se;
            this.volumeData = volumeData;
            this.seManager = seManager;
            this.defaultVolume = defaultVolume;
            this.defaultPitch = defaultPitch;
            this.defaultPan = defaultPan;
        }

        /// <summary>
        /// SEを再生する
        /// </summary>
        public void Play()
        {
            // Binds to Play(float), which needs no default arguments, rather than to the
            // three-parameter overload.
            Play(1.0f);
        }

        /// <summary>
        /// コード上で指定するデフォルトとの音量比を指定してSEを再生する
        /// </summary>
        /// <param name="volumeValue">音量比</param>
        public void Play(float volumeValue)
        {
            // The user ratio is read at call time. Example: SE level 5 gives 0.5, times
            // CannonFire's 0.7, times 1, for 0.35 before SEManager's crowding ratio.
            float volume = volumeData.SEVolumeRatio * defaultVolume * volumeValue;
            seManager.Add(new SEData(se, volume, defaultPitch, defaultPan));
        }

        /// <summary>
        /// SEの再生速度を変えたい人用(コード上でデフォルトと異なる値を指定した時しか意味ない)
        /// </summary>
        /// <param name="volumeValue">コード上で指定するデフォルトとの音量比</param>
        /// <param name="pitch">コード上で指定する再生速度</param>
        public void Play(float volumeValue = 1.0f, float pitch = 0, float pan = 0)
        {
            float volume = volumeData.SEVolumeRatio * defaultVolume * volumeValue;
            seManager.Add(new SEData(se, volume, pitch, pan));
        }
    }
}
