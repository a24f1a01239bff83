/*
 * Shows a damage mark over the rectangle that pos.GetRect(16) gives, fading it with an exponential
 * ease-out, and removes it after 30 updates.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.entity;
using SharedProject1.entity.mover;
using SharedProject1.entity.mover.player;
using SharedProject1.graphics;
using SharedProject1.stage;
using SharedProject1.util;
using System;

namespace SharedProject1.effect.stage
{
    class DamageEffect : StageEffect
    {
        static private readonly Vector2 Size = new Vector2(32.0F);

        /// <summary>
        /// The ease has an input range of 35, while the effect is removed at count 30.
        /// </summary>
        private static readonly Easing alphaEasing = EasingDesign.Exp().Out().InputRange(35F).StartGoal(1F, 0F);

        private readonly Vector2 pos;
        private int count;

        public DamageEffect(Vector2 pos) : base(StageEffect.Depth.Front, Size)
        {
            this.pos = pos;
        }

        public override bool Update()
        {
            // This counts plain updates rather than play speed, so slow motion does not lengthen
            // the effect.
            count++;
            return count >= 30;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            float alpha = alphaEasing.Value(count);
            Action drawer = () => spriteBatch.Draw(Art.Damage, pos.GetRect(16F), Color.White);
            Drawing.DrawLucent(spriteBatch, alpha, drawer);
        }

        protected override Vector2 EffectPos
        {
            get { return pos; }
        }
    }
}
