/*
 * Draws a one-shot smoke puff at a cannon, in either the fire or the explosion variant, and fades
 * it out linearly. Its animation and its fade clock both freeze while the stage stops time, and
 * the effect is removed once the clock reaches 48.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.entity;
using SharedProject1.graphics;
using SharedProject1.stage;
using SharedProject1.util;
using System;

namespace SharedProject1.effect.stage
{
    class CannonEffect : StageEffect
    {
        public enum Type
        {
            Fire,
            Explosion
        }

        static private readonly Vector2 Size = new Vector2(16F);

        /// <summary>
        /// Alpha goes from 1 down to 0 linearly over 42 clock units (7 × 6).
        /// </summary>
        private static readonly Easing easingAlpha = EasingDesign.Linear().InputRange(7F * 6F).StartGoal(1F, 0F);

        private readonly Vector2 pos;
        private readonly ReversibleAnimation anime;
        private readonly Stage stage;

        private float count = 0;

        public CannonEffect(Stage stage, Vector2 pos, Type type) : base(Depth.Front, Size)
        {
            this.stage = stage;
            this.pos = pos;

            Sprite sprite;
            int idlingFrame;
            // Fire uses the white smoke sprite with idling frame 1; every other type, Explosion
            // included, uses the grey smoke with idling frame 0.
            switch (type)
            {
                case Type.Fire:
                    sprite = Art.Smoke;
                    idlingFrame = 1;
                    break;
                default:
                    sprite = Art.GlaySmoke;
                    idlingFrame = 0;
                    break;
            }

            anime = new ReversibleAnimation(sprite, 6, idlingFrame, 7);
            anime.Loops = false;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            float alpha = easingAlpha.Value(count);
            
            Action drawer = () => anime.Draw(spriteBatch, pos);
            Drawing.DrawLucent(spriteBatch, alpha, drawer);
        }

        public override bool Update()
        {
            if (!stage.StopsTime)
            {
                anime.Update();
                // The clock follows the global play speed, so at half speed the effect lasts twice
                // as many updates.
                count += Entity.PlaySpeed;
            }
            return count >= 48;
        }

        protected override Vector2 EffectPos
        {
            get { return pos; }
        }
    }
}
