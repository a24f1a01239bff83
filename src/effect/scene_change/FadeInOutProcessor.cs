/*
 * Runs two independent per-frame sequences, one for fade-in and one for fade-out. Each idles for a
 * delay and then calls a callback with step numbers from 1 up to its length. Both iterators are
 * created in the constructor, so advancing the fade-out does not depend on the fade-in having
 * ended.
 */
using System.Collections.Generic;
using System.Collections;
using System;

namespace SharedProject1.effect.scene_change
{
    /// <summary>
    /// 各種SceneChangeEffectで使う共通ロジックを集めたモジュールクラスです。
    /// </summary>
    class FadeInOutProcessor
    {
        private readonly IEnumerator coUpdateFadeIn;
        private readonly IEnumerator coUpdateFadeOut;

        public FadeInOutProcessor(int firstWait, int secondWait, int fadeInTime, int fadeOutTime, Action<int> fadeIn, Action<int> fadeOut)
        {
            this.coUpdateFadeIn = CoUpdate(firstWait, fadeInTime, fadeIn);
            this.coUpdateFadeOut = CoUpdate(secondWait, fadeOutTime, fadeOut);
        }

        /// <summary>
        /// 毎ループ呼べばフェードインします。
        /// フェードインが終了したら、このメソッドはtrueを返します。
        /// </summary>
        public bool UpdateFadeIn()
        {
            // MoveNext returns false only after the last yield. With firstWait 10 and fadeInTime
            // 20, calls 1–10 idle, calls 11–30 run fadeIn(1) to fadeIn(20), and call 31 returns
            // true; later calls keep returning true.
            return !coUpdateFadeIn.MoveNext();
        }

        /// <summary>
        /// 毎ループ呼べばフェードアウトします。
        /// フェードアウトが終了したら、このメソッドはtrueを返します。
        /// </summary>
        public bool UpdateFadeOut()
        {
            return !coUpdateFadeOut.MoveNext();
        }

        /// <summary>
        /// 毎ループ動作(変化)を起こし、終了したらtrueを返すようなコルーチンを作ります。
        /// </summary>
        /// <param name="waitTime">動作開始までの待機時間・ループ数</param>
        /// <param name="actionTime">動作(変化)の時間・ループ数</param>
        /// <param name="action">動作(変化)させる処理を記述したデリゲート。毎ループ、0から増加させた数を引数として受け取ります。</param>
        /// <returns>コルーチン</returns>
        private IEnumerator CoUpdate(int waitTime, int actionTime, Action<int> action) {
            // WaitTimeの終了まで動作を待機
            for (int t = 1; t <= waitTime; t++) {
                yield return null;
            }

            // 動作の実行
            for (int t = 1; t <= actionTime; t++) {
                // The step starts at 1, so the final call passes actionTime itself; a zero or
                // negative length skips the action entirely, as a zero wait skips the idling.
                action(t);
                yield return null;
            }
        }
    }
}
