/*
 * Drives a scene transition through fade-in, wait, fade-out and finished, using one iterator that
 * is advanced once per Update call. Subclasses supply only Draw and the per-frame fade steps.
 * CurrentState is set by the iterator, and oldState keeps the state seen at the start of the
 * latest Update, so the Just properties can detect a change made during that Update.
 */
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SharedProject1.util;
using SharedProject1.graphics;

namespace SharedProject1.effect.scene_change
{
    /// <summary>
    /// シーン変更エフェクトのベースとなるクラス。
    /// 
    /// シーン変更エフェクトは以下の段階で変化します。
    /// 
    /// 1. フェードイン
    /// 2. 待機
    /// 3. フェードアウト
    /// 4. 終了
    /// 
    /// Update()は毎ループ呼べばよい。
    /// Draw()はシーン遷移中に呼び出せば、自動的にフェードインアウトする仕様です。
    /// </summary>
    abstract class SceneChangeEffect : ScreenEffect
    {
        /// <summary>
        /// The ascending numbers matter, because the transition properties compare states with
        /// &lt;.
        /// </summary>
        public enum State
        {
            FadeIn = 1,
            Wait = 2,
            FadeOut = 3,
            Finished = 4,
        }
        public State CurrentState { get; private set; } = State.FadeIn;
        private State oldState = State.FadeIn;

        private readonly IEnumerator coUpdateItr;

        private readonly int waitTime;

        public SceneChangeEffect(int waitTime) : base(Depth.Front)
        {
            this.waitTime = waitTime;
            // Creating the iterator runs none of its body. UpdateFadeIn is therefore not called
            // from here but on the first Update, after the subclass constructor has finished.
            this.coUpdateItr = CoUpdate();
        }

        public sealed override bool Update()
        {
            this.oldState = this.CurrentState;
            // Returns true from the Update in which the iterator ends, after CurrentState has
            // become Finished; later calls also return true.
            return !coUpdateItr.MoveNext();
        }

        public bool JustFinishedFadeIn
        {
            get
            {
                // True only for the Update that entered Wait. With a waitTime of 0 that Update
                // passes straight into FadeOut, so this stays false and JustStartedFadeOut is true
                // instead.
                return CurrentState == State.Wait && oldState < State.Wait;
            }
        }

        public bool JustStartedFadeOut
        {
            get
            {
                return CurrentState == State.FadeOut && oldState < State.FadeOut;
            }
        }

        public bool FinishedFadeOut
        {
            get
            {
                return CurrentState == State.Finished;
            }
        }

        /// <summary>
        /// 純粋仮想メソッド。
        /// フェードイン動作を毎ループ呼べばよい。
        /// フェードインが終了したらこのメソッドはtrueを返す。
        /// </summary>
        protected abstract bool UpdateFadeIn();

        /// <summary>
        /// 純粋仮想メソッド。
        /// フェードアウト動作を毎ループ呼べばよい。
        /// フェードアウトが終了したらこのメソッドはtrueを返す。
        /// </summary>
        protected abstract bool UpdateFadeOut();

        /// <summary>
        /// 内部状態管理用コルーチンです。
        /// </summary>
        private IEnumerator CoUpdate()
        {
            // フェードイン
            CurrentState = State.FadeIn;
            bool finish;
            do
            {
                finish = UpdateFadeIn();
                // The loop also yields after the call that returned true, so the switch to Wait
                // happens on the following Update.
                yield return null;
            } while (!finish);

            // 待機
            CurrentState = State.Wait;
            for (int t = 1; t <= waitTime; t++)
            {
                yield return null;
            }

            // フェードアウト
            CurrentState = State.FadeOut;
            do
            {
                finish = UpdateFadeOut();
                yield return null;
            } while (!finish);

            // 終了
            CurrentState = State.Finished;
        }
    }
}
