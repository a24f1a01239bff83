/*
 * Holds the BGM and SE volume levels as integers clamped to 0..10, both starting at full, and
 * exposes them as 0..1 floats through the IVolume base that loaders and players read.
 */
using SharedProject1.util;
using Microsoft.Xna.Framework.Content;

namespace SharedProject1.sound
{
    class Volume : IVolume
    {
        public static readonly int BGMMaxVolume = 10;
        public static readonly int SEMaxVolume = 10;
        public static readonly int BGMDefaultVolume = BGMMaxVolume;
        public static readonly int SEDefaultVolume = SEMaxVolume;

        private int bgmVolume = BGMDefaultVolume;
        private int seVolume = SEDefaultVolume;

        private static readonly RangeInt BGMVolumeRange = new RangeInt(0, BGMMaxVolume);
        private static readonly RangeInt SEVolumeRange = new RangeInt(0, SEMaxVolume);

        public int BGMVolume
        {
            get { return bgmVolume; }
            set { bgmVolume = BGMVolumeRange.Clamp(value); }
        }

        public int SEVolume
        {
            get { return seVolume; }
            set { seVolume = SEVolumeRange.Clamp(value); }
        }

        /// <summary>
        /// The float cast avoids integer division, which would give 0 for every level below the
        /// maximum. For example, level 4 gives 0.4f.
        /// </summary>
        public override float BGMVolumeRatio { get { return (float)bgmVolume / BGMMaxVolume; } }

        public override float SEVolumeRatio { get { return (float)seVolume / BGMMaxVolume; } }
    }

    /// <summary>
    /// Read-only view of the two ratios. The players depend on this base rather than on Volume, so
    /// they cannot change the levels.
    /// </summary>
    abstract class IVolume
    {
        public abstract float SEVolumeRatio { get; }
        public abstract float BGMVolumeRatio { get; }
    }
}
