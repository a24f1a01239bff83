/*
 * A short-lived fire hazard that falls under gravity, damages on touch and runs a flaring
 * animation. The constructor plays the spread-fire sound and attaches touch damage,
 * AIApproachHealMagicPoint and gravity. Update runs those AIs through base.Update, then moves,
 * animates and ages the unit until it times out or the stage's boss is gone.
 */
using SharedProject1.effect.stage;
using SharedProject1.entity.collision;
using SharedProject1.entity.mover.ai;
using SharedProject1.entity.mover.enemy;
using SharedProject1.graphics;
using SharedProject1.sound;
using SharedProject1.stage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SharedProject1.entity.mover.boss
{
    // 炎の海ユニット
    internal class SeaOfFireUnit : Enemy
    {
        /// <summary>
        /// Grows by PlaySpeed each Update. With PlaySpeed 1 the unit expires on the 301st Update,
        /// because the check below is strictly greater than FLARING_TIME.
        /// </summary>
        private float timer = 0;
        private const float FLARING_TIME = 300;
        private readonly Animation flaring;

        private readonly float Damage = 2;

        public SeaOfFireUnit(Stage stage, Vector2 position)
                : base(stage, 0)
        {
            Sound.DragonSpreadFire.Play();
            this.position = position;
            SetSize(new Vector2(32, 32));
            sprite = Art.BossSeaOfFire;
            body.LeftTop = new Vector2(-8, -6);
            body.RightBottom = new Vector2(8, 16);
            flaring = new Animation(sprite, 4, 0, 2, 0);

            AddAI(new AITouchDamage(this, Damage, false));
            AddAI(new AIApproachHealMagicPoint(this));
            AddAI(new AIMoveWithGravity(this));
        }

        public override void Update()
        {
            base.Update();
            UpdatePosition();
            flaring.Update();
            timer += PlaySpeed;
            if (timer > FLARING_TIME)
            {
                isExpired = true;
            }

            // A missing or expired boss ends the fire at once, whatever the timer says.
            if (stage.boss == null || stage.boss.isExpired)
            {
                isExpired = true;
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            flaring.Draw(spriteBatch, position);
        }

        public override bool CanBeHurt()
        {
            return false;
        }
    }
}
