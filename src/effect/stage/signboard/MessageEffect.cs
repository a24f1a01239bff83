/*
 * Drives a signboard message popup with a state machine keyed on the player's distance from the
 * signboard. Each Update computes the next state and calls MessageEffectCore to start, stop or
 * close its animations; all drawing is delegated to that core. Update always returns false, so the
 * manager never removes this effect.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.entity.mover;


namespace SharedProject1.effect.stage.signboard
{
    abstract class MessageEffect : StageEffect
    {
        static private readonly Vector2 Size = new Vector2(200F);

        public enum State
        {
            Wait,
            DunDun,
            Expanding,
            Expanded,
            Zipping,
        }

        readonly MessageEffectCore effect;

        readonly SignBoard signBoard;

        /// <summary>
        /// This is set only in Update, so it holds the state chosen on the latest update.
        /// </summary>
        public State CurrentState { private set; get; }

        readonly Vector2 pos;

        public MessageEffect(Vector2 pos, MessageDrawer msgDrawer, SignBoard signBoard) : base(Depth.Front, Size)
        {
            this.pos = pos;
            this.signBoard = signBoard;

            effect = new MessageEffectCore(pos, msgDrawer);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            effect.draw(spriteBatch);
        }

        public override bool Update()
        {
            CurrentState = stepState();
            return false;
        }

        protected override Vector2 EffectPos
        {
            get { return pos; }
        }

        private State stepState()
        {
            // Distance is measured from the signboard's position, not from this effect's pos.
            var dist = (signBoard.stage.player.position - signBoard.position).Length();

            switch (CurrentState)
            {
                case State.Wait:
                    // Within 30 the window opens. If the core refuses to start, the effect falls
                    // back to DunDun and retries from there on each update.
                    if (dist < 30)
                    {
						if (effect.start())
						{
							return State.Expanding;
						}
						else {
							effect.startDunDun();
							return State.DunDun;
						}

                    }
                    else if (dist < 50)
                    {
						// Between 30 and 50, only the DunDun cue plays.
						effect.startDunDun();
						return State.DunDun;
                    }
                    else
                    {
                        return State.Wait;
                    }

                case State.DunDun:
                    if (dist < 30)
                    {
						if (effect.start())
						{
							effect.stopDunDun();
							return State.Expanding;
						}
						else
						{
							return State.DunDun;
						}

                    }
                    else if (dist < 50)
                    {
                        return State.DunDun;
                    }
                    else
                    {

						// Moving 50 or more away returns to Wait only once the core reports that
						// DunDun has stopped; otherwise the effect stays in DunDun and tries again
						// next update.
						if (effect.stopDunDun())
						{
							return State.Wait;
						}
						else
						{
							return State.DunDun;
						}
                    }					

                case State.Expanding:
                    if (effect.isEnd())
                    {
                        return State.Expanded;
                    }
                    else
                    {
                        return State.Expanding;
                    }

                case State.Expanded:
                    // Closing uses 40 rather than 30, so a window that opened within 30 stays open
                    // until the player is 40 or more away.
                    if (dist < 40)
                    {
                        return State.Expanded;
                    }
                    else
                    {
						effect.end();
                        return State.Zipping;
                    }

                case State.Zipping:
                    // A finished close takes priority over a re-approach. Otherwise, coming within
                    // 30 restarts the opening partway through the close.
                    if (effect.isEnd())
                    {
                        return State.Wait;
                    }

                    if (dist < 30 )
                    {
						if (effect.start())
						{
							return State.Expanding;
						}
						else
						{
							effect.startDunDun();
							return State.DunDun;
						}

                    }
                    return State.Zipping;

                default:
                    return State.Wait;
            }
        }
    }
}
