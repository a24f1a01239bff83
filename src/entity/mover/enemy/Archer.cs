/*
 * An archer enemy that falls under gravity, fires arrows through AIShotArrow and dies when crushed
 * through AIDeathByPress. It is drawn with a glow behind a frame animation. ChangeID,
 * ChangeInterval and ChangeLoops let other code change the animation's frame range, speed and
 * looping without reaching into the ReversibleAnimation.
 */
using SharedProject1.effect.stage;
using SharedProject1.entity.collision;
using SharedProject1.entity.mover.ai;
using SharedProject1.game_parameter;
using SharedProject1.graphics;
using SharedProject1.stage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SharedProject1.entity.mover.enemy
{
    // 弓敵本体
    internal class Archer : Enemy
    {
        private ReversibleAnimation anime;

        public Vector2 Aim;

        public float ArrowGravity = 0.04f;

        private readonly AIShotArrow aiShotArrow;

        private readonly CharacterGlowEffect glowEffect;

        public Archer(Stage stage, Vector2 position, int archerId)
                : base(stage, GameParameter.Enemy.archer.maxHp)
        {
            SetSize(new Vector2(16, 16));
            this.position = position;
            sprite = Art.Archer;
            anime = new ReversibleAnimation(sprite, 16);
            AddAI(new AIMoveWithGravity(this));
            aiShotArrow = new AIShotArrow(this);
            AddAI(aiShotArrow);
            AddAI(new AIDeathByPress(this));
            body.LeftTop = new Vector2(-5, -7);
            body.RightBottom = new Vector2(5, 9);
            glowEffect = new CharacterGlowEffect(this);
        }

        public override void Update()
        {
            base.Update();
            UpdatePosition();
            anime.Update();
            glowEffect.Update();
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            glowEffect.Draw(spriteBatch);
            // The sprite is flipped only when the shot AI reports the archer looks right, so the
            // unflipped art faces left. The glow is drawn first so it sits underneath.
            anime.Draw(spriteBatch, position, aiShotArrow.LooksRight() ? SpriteEffects.FlipHorizontally : SpriteEffects.None);
        }

        /// <summary>
        /// Points the animation at frames start to end of the Archer sheet; whether that range
        /// repeats is set separately through ChangeLoops.
        /// </summary>
        public void ChangeID(int start, int end)
        {
            anime.SetLoopInfo(start, end);
        }

        public void ChangeInterval(int interval)
        {
            anime.Interval = interval;
        }

        public void ChangeLoops(bool loops)
        {
            anime.Loops = loops;
        }

        public override bool CanBeHurt()
        {
            return true;
        }
    }
}
