/*
 * Runs the brush transition as a SceneChangeEffect. The constructor picks a drawer subclass for
 * the requested direction. Each fade update advances that phase's frame counter until it reaches
 * its length, and Draw hands the drawer the counter's ratio for the current phase. The base class
 * decides which phase is active and holds the 20-frame wait between the two 30-frame fades.
 */
using System;
using SharedProject1.graphics;

namespace SharedProject1.effect.scene_change
{
    /// <summary>
    /// 高台エフェクト。
    /// </summary>
    class BrushEffect : SceneChangeEffect
    {
        private readonly BrushDrawer drawer;
        /// <summary>
        /// These initializers use the static lengths declared below; static fields are set before
        /// any instance is built, so their textual order here does not matter.
        /// </summary>
        private readonly MyTimer fadeInTimer = new MyTimer(FadeInTimeLen);
        private readonly MyTimer fadeOutTimer = new MyTimer(FadeOutTimeLen);

        public enum Direction
        {
            Right, Left
        }

        private static readonly int FadeInTimeLen = 30;
        private static readonly int WaitTimeLen = 20;
        private static readonly int FadeOutTimeLen = 30;

        public BrushEffect(Direction direction) : base(WaitTimeLen)
        {
            // Maps the public Direction to the matching drawer subclass; any other value throws
            // ArgumentException.
            switch (direction)
            {
                case Direction.Right:
                    this.drawer = new BrushRightDrawer();
                    break;
                case Direction.Left:
                    this.drawer = new BrushLeftDrawer();
                    break;
                default:
                    throw new ArgumentException();
            }
        }

        public override void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch)
        {
            // Finished has no case, so nothing is drawn once the effect has ended.
            switch (CurrentState)
            {
                case State.FadeIn:
                    drawer.DrawFadeIn(spriteBatch, fadeInTimer.currentRatio());
                    break;
                case State.Wait:
                    drawer.DrawWait(spriteBatch);
                    break;
                case State.FadeOut:
                    drawer.DrawFadeOut(spriteBatch, fadeOutTimer.currentRatio());
                    break;
            }
        }

        protected override bool UpdateFadeIn()
        {
            // Counts first, then tests: the 30th call returns true, and the ratio seen by Draw
            // runs from 1/30 up to exactly 1.
            fadeInTimer.Update();
            return fadeInTimer.HasFinished();
        }

        protected override bool UpdateFadeOut()
        {
            fadeOutTimer.Update();
            return fadeOutTimer.HasFinished();
        }

        /// <summary>
        /// エフェクトの進行具合を計算するための補助クラス。
        /// </summary>
        class MyTimer
        {
            private int timer = 0;
            private readonly int timeLen;

            public MyTimer(int timeLen)
            {
                // Rejecting zero and negative lengths keeps currentRatio from dividing by zero.
                if (timeLen <= 0)
                {
                    throw new ArgumentOutOfRangeException();
                }
                this.timeLen = timeLen;
            }

            public void Update()
            {
                timer++;
            }

            public bool HasFinished()
            {
                return timer >= timeLen;
            }

            public int currentTime()
            {
                return timer;
            }

            public float currentRatio()
            {
                // Multiplying by 1.0f forces float division; e.g. 15 of 30 gives 0.5. The counter
                // is not clamped, so the ratio goes past 1 if Update keeps being called.
                return 1.0f * timer / timeLen;
            }
        }
    }
}
