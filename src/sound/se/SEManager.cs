/*
 * Collects effect requests made during a frame and plays them together in Play. When several
 * effects pile up, each one's volume is reduced so the combined output does not get too loud.
 */
using System.Collections.Generic;

namespace SharedProject1.sound.se
{
    class SEManager
    {
        private readonly List<ISEData> playList = new List<ISEData>();
        private int oldNumSE = 0;

        /// <summary>
        /// 再生するSEをリストに追加する
        /// </summary>
        public void Add(ISEData seData)
        {
            playList.Add(seData);
        }

        /// <summary>
        /// リストに保持されているSEを再生する
        /// なので、描画ターンの最後に1回だけ呼び出してください
        /// </summary>
        public void Play()
        {
            int numSE = playList.Count;
            if (numSE == 0) return;

            float volumeRatio = 1.0f;
            // The count includes the previous non-empty batch. For example, 2 now plus 1 before
            // gives 2/3; 4 now plus 0 before gives 0.5; 1 plus 1 stays at 1.0.
            if (numSE + oldNumSE >= 3)
            {
                volumeRatio = 2f / (numSE + oldNumSE);
            }
            foreach (ISEData se in playList)
            {
                se.Play(volumeRatio);
            }
            // Updated only when something played, because of the early return above. An idle frame
            // leaves the previous count in place.
            oldNumSE = numSE;

            // Cleared after playing, so each request sounds exactly once.
            playList.Clear();
        }
    }
}
