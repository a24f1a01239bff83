/*
 * Loads Song assets through the ContentManager and wraps each one in a music player. Every player
 * gets the same changeCurrentBGM callback, so any of them can make itself Sound.CurrentBGM. The
 * overloads choose the player type: a plain loop flag gives a BGMPlayer, and loop times give a
 * RangeLoopBGMPlayer.
 */
using System;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace SharedProject1.sound.bgm
{
    class BGMLoader
    {
        private readonly ContentManager content;
        private readonly IVolume volumeData;
        private readonly Action<IBGMPlayer> changeCurrentBGM;

        public BGMLoader(ContentManager content, IVolume volumeData, Action<IBGMPlayer> changeCurrentBGM)
        {
            this.content = content;
            this.volumeData = volumeData;
            this.changeCurrentBGM = changeCurrentBGM;
        }

        private Song LoadSong(String assetName)
        {
            return content.Load<Song>(assetName);
        }

        /// <summary>
        /// loopsのデフォルトはtrue
        /// </summary>
        public BGMPlayer Load(String assetName)
        {
            // Picked over the three-argument overload when only a name is passed. C# prefers a
            // candidate that needs no default arguments.
            return new BGMPlayer(LoadSong(assetName), changeCurrentBGM, true);
        }

        public BGMPlayer Load(String assetName, bool loops)
        {
            return new BGMPlayer(LoadSong(assetName), changeCurrentBGM, loops);
        }

        public RangeLoopBGMPlayer Load(String assetName, LoopInfo loopInfo)
        {
            return new RangeLoopBGMPlayer(LoadSong(assetName), changeCurrentBGM, loopInfo);
        }

        /// <summary>
        /// Converts the JSON strings first. A malformed time string throws from TimeSpan.Parse, and
        /// a start later than end throws ArgumentException from LoopInfo, before any player exists.
        /// </summary>
        public RangeLoopBGMPlayer Load(String assetName, JsonLoopInfo loopInfo)
        {
            return new RangeLoopBGMPlayer(LoadSong(assetName), changeCurrentBGM, loopInfo.ToLoopInfo());
        }

    }
}
