/*
 * A lance-wielding enemy built from three cooperating parts. Lancer is the body that falls under
 * gravity, takes damage and dies when crushed. Lance follows the body and tests hits along its
 * shaft. LancerAnimation picks which frame range plays and reports which attack phase and hand
 * positions the current frame stands for. It also switches between standing and walking on its own
 * from the lancer's horizontal relative velocity. Frame ids run 0 to 35 across one sheet, and the
 * static hand tables are indexed by the same id.
 */
using SharedProject1.effect.stage;
using SharedProject1.entity.collision;
using SharedProject1.entity.mover.ai;
using SharedProject1.game_parameter;
using SharedProject1.graphics;
using SharedProject1.sound;
using SharedProject1.stage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using SharedProject1.util;

namespace SharedProject1.entity.mover.enemy
{
    internal class Lancer : Enemy
    {
        /// <summary>
        /// Set on this lancer's gravity AI before that AI is added.
        /// </summary>
        public const float GRAVITY = 0.4f;
        public readonly Lance lance;
        private readonly LancerAnimation anime;
        private readonly CharacterGlowEffect glowEffect;

        public Lancer(Stage stage, Vector2 position) : base(stage, GameParameter.Enemy.lancer.maxHp)
        {
            sprite = Art.Lancer;
            anime = new LancerAnimation(this);
            SetSize(new Vector2(32, 32));
            body.LeftTop = new Vector2(-7, -14);
            body.RightBottom = new Vector2(7, 17);
            this.position = position;
            EnemyParameter.LancerParameter param = GameParameter.Enemy.lancer;
            AIMoveWithGravity aiGravity = new AIMoveWithGravity(this);
            aiGravity.gravity = GRAVITY;
            AddAI(aiGravity);
            // AILancer is handed the same LancerAnimation that Update and Draw use.
            AddAI(new AILancer(this, anime, param.atk));
            AddAI(new AIDeathByPress(this));
            // The lance is built last, after position is set, because its constructor copies
            // lancer.position.
            lance = new Lance(this);
            glowEffect = new CharacterGlowEffect(this);
        }

        public override void Update()
        {
            // The lance is updated before the AIs and UpdatePosition. It therefore takes the
            // position the lancer had at the end of the previous frame, and it checks the lancer's
            // expiry before this frame's AIs run.
            lance.Update();
            base.Update();
            UpdatePosition();
            anime.Update();
            glowEffect.Update();
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // The glow goes underneath, then the body, then the lance on top.
            glowEffect.Draw(spriteBatch);
            anime.Draw(spriteBatch);
            lance.Draw(spriteBatch);
        }

        public override bool CanBeHurt()
        {
            return true;
        }
    }

    /// <summary>
    /// Picks and plays one of six frame ranges on the Lancer sheet and answers frame-based
    /// questions about it: attack phase, facing flip and hand positions. Only the stand and walk
    /// ranges switch on their own. Every other range stays until a Start or Stop method is called.
    /// </summary>
    internal class LancerAnimation
    {
        private readonly Lancer lancer;
        private readonly ReversibleAnimation stopAnime;
        private readonly ReversibleAnimation moveAnime;
        private readonly ReversibleAnimation attackForwardAnime;
        private readonly ReversibleAnimation dodgeAnime;
        private readonly ReversibleAnimation attackUpAnime;
        private readonly ReversibleAnimation deathAnime;
        /// <summary>
        /// Always one of the six animations above; it starts as stopAnime, which is the single
        /// frame 0.
        /// </summary>
        private ReversibleAnimation currentAnime;

        /// <summary>
        /// Hand offsets from lancer.position for the left-facing art, one entry per frame id from 0
        /// to 35. X is mirrored when the lancer faces right.
        /// </summary>
        private static readonly List<Vector2> nonTipSideHand;
        private static readonly List<Vector2> tipSideHand;

        public LancerAnimation(Lancer lancer)
        {
            this.lancer = lancer;
            stopAnime = new ReversibleAnimation(Art.Lancer, 8, 0, 0);
            moveAnime = new ReversibleAnimation(Art.Lancer, 10, 0, 6);
            attackForwardAnime = new ReversibleAnimation(Art.Lancer, 8, 7, 15);
            dodgeAnime = new ReversibleAnimation(Art.Lancer, 3, 16, 22);
            attackUpAnime = new ReversibleAnimation(Art.Lancer, 4, 23, 29);
            deathAnime = new ReversibleAnimation(Art.Lancer, 7, 30, 35);

            // Attacks, dodge and death play once; the phase checks below use HasFinished to tell
            // when such a run is over.
            attackUpAnime.Loops = false;
            dodgeAnime.Loops = false;
            attackForwardAnime.Loops = false;
            deathAnime.Loops = false;

            currentAnime = stopAnime;
        }

        private bool LancerIsStopping()
        {
            // Uses a small threshold instead of exact zero, so leftover float error in the
            // velocity does not count as walking.
            return Math.Abs(lancer.relativeVelocity.X) < 0.0001f;
        }

        private bool MovesBack()
        {
               // True when moving against the facing. The result is passed to SetPlayDirection, so
               // the walk cycle runs backward while the lancer retreats.
               return  lancer.looksLeft && lancer.relativeVelocity.X > 0f
                    || !lancer.looksLeft && lancer.relativeVelocity.X < 0f;
        }

        public void Update()
        {
            // Stand and walk swap automatically on horizontal velocity. After a switch to stand,
            // the second check sees a stopped lancer and leaves it there, so at most one switch
            // happens per frame. Attack, dodge and death animations are never changed here.
            if (currentAnime == moveAnime)
            {
                if (LancerIsStopping()) StopMoving();
            }

            if (currentAnime == stopAnime)
            {
                if (!LancerIsStopping()) StartMoving();
            }

            if (currentAnime == moveAnime) currentAnime.SetPlayDirection(MovesBack());

            currentAnime.Update();
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // The art faces left, so it is flipped only when the lancer looks right.
            SpriteEffects effect = lancer.looksLeft ? SpriteEffects.None
                                       : SpriteEffects.FlipHorizontally;
            currentAnime.Draw(spriteBatch, lancer.position, effect);
        }

        /// <summary>
        /// Each Start and Stop method swaps the current animation and restarts it through
        /// InitAnimation, so calling one again replays its range from the beginning.
        /// </summary>
        public void StopMoving()
        {
            currentAnime = stopAnime;
            currentAnime.InitAnimation();
        }

        public void StartMoving()
        {
            currentAnime = moveAnime;
            currentAnime.InitAnimation();
        }

        public void StartDodge()
        {
            currentAnime = dodgeAnime;
            currentAnime.InitAnimation();
        }

        public void StartAttackUp()
        {
            currentAnime = attackUpAnime;
            currentAnime.InitAnimation();
        }

        public void StartAttackForward()
        {
            currentAnime = attackForwardAnime;
            currentAnime.InitAnimation();
        }

        public void StartDeath()
        {
            currentAnime = deathAnime;
            currentAnime.InitAnimation();
        }

        /// <summary>
        /// Forward thrust phases by frame id: 7–8 and 9–10 prepare, 11 is the first attack, 12–13
        /// prepare again, 14 is the second attack, and 15 is the stop.
        /// </summary>
        private bool IsAttackForward() { return currentAnime == attackForwardAnime; }
        public bool IsAttackForwardFirstPrepare1() { return IsAttackForward() && (currentAnime.currentId == 7 || currentAnime.currentId == 8); }
        public bool IsAttackForwardFirstPrepare2() { return IsAttackForward() && (currentAnime.currentId == 9 || currentAnime.currentId == 10); }
        public bool IsAttackForwardFirstAttack()   { return IsAttackForward() && (currentAnime.currentId == 11); }
        public bool IsAttackForwardSecondPrepare() { return IsAttackForward() && (currentAnime.currentId == 12 || currentAnime.currentId == 13); }
        public bool IsAttackForwardSecondAttack()  { return IsAttackForward() && (currentAnime.currentId == 14); }
        /// <summary>
        /// Frame 15 counts only until the animation reports it has finished, so this turns false
        /// when the one-shot run ends.
        /// </summary>
        public bool IsAttackForwardSecondStop()    { return IsAttackForward() && (currentAnime.currentId == 15 && !currentAnime.HasFinished()); }

        private bool IsAttackUp() { return currentAnime == attackUpAnime; }
        /// <summary>
        /// Upward attack phases: 23–24 prepare, 25–28 attack, and 29 until finished. The ranges
        /// rely on the IsBetween extension from SharedProject1.util.
        /// </summary>
        public bool IsAttackUpPrepare()            { return IsAttackUp() && (currentAnime.currentId.IsBetween(23, 24)); }
        public bool IsAttackUpAttack()             { return IsAttackUp() && (currentAnime.currentId.IsBetween(25, 28)); }
        public bool IsAttackUpEndTime()            { return IsAttackUp() && (currentAnime.currentId == 29 && !currentAnime.HasFinished()); }

        /// <summary>
        /// Mirrors the table offset for facing. At frame 11 facing right, (0,3) stays (0,3); at
        /// frame 0 facing right, the tip-side (-7,1) in GetTipSideHandPos becomes (7,1). The frame
        /// id indexes the table directly, so it must stay within 0–35.
        /// </summary>
        public Vector2 GetNonTipSideHandPos()
        {
            float lookRatio = lancer.looksLeft ? 1 : -1;
            Vector2 offset = nonTipSideHand[currentAnime.currentId];
            offset.X = offset.X * lookRatio;
            return lancer.position + offset;
        }

        public Vector2 GetTipSideHandPos()
        {
            float lookRatio = lancer.looksLeft ? 1 : -1;
            Vector2 offset = tipSideHand[currentAnime.currentId];
            offset.X = offset.X * lookRatio;
            return lancer.position + offset;
        }

        /// <summary>
        /// Runs once before LancerAnimation is first used and fills both tables in frame order: 7
        /// idle/walk, 9 forward attack, 7 dodge, 7 upward attack and 6 death entries. That makes 36
        /// in all, matching frame ids 0–35. The local lists shadow the static fields, so the
        /// assignments name the class explicitly.
        /// </summary>
        static LancerAnimation()
        {
            List<Vector2> nonTipSideHand = new List<Vector2>();
            // idle
            nonTipSideHand.Add(new Vector2(2, 1));
            nonTipSideHand.Add(new Vector2(2, 1));
            nonTipSideHand.Add(new Vector2(2, 1));
            nonTipSideHand.Add(new Vector2(2, 1));
            nonTipSideHand.Add(new Vector2(2, 1));
            nonTipSideHand.Add(new Vector2(2, 1));
            nonTipSideHand.Add(new Vector2(2, 1));

            // attack f
            nonTipSideHand.Add(new Vector2(8, 2));
            nonTipSideHand.Add(new Vector2(11, 3));
            nonTipSideHand.Add(new Vector2(11, 3));
            nonTipSideHand.Add(new Vector2(12, 3));
            nonTipSideHand.Add(new Vector2(0, 3));
            nonTipSideHand.Add(new Vector2(11, 3));
            nonTipSideHand.Add(new Vector2(12, 3));
            nonTipSideHand.Add(new Vector2(-1, 3));
            nonTipSideHand.Add(new Vector2(-1, 3));

            // dodge
            nonTipSideHand.Add(new Vector2(2, 4));
            nonTipSideHand.Add(new Vector2(2, 5));
            nonTipSideHand.Add(new Vector2(3, 3));
            nonTipSideHand.Add(new Vector2(3, 3));
            nonTipSideHand.Add(new Vector2(3, 3));
            nonTipSideHand.Add(new Vector2(2, 5));
            nonTipSideHand.Add(new Vector2(2, 4));

            // attack up
            nonTipSideHand.Add(new Vector2(3, 7));
            nonTipSideHand.Add(new Vector2(3, 9));
            nonTipSideHand.Add(new Vector2(1, 7));
            nonTipSideHand.Add(new Vector2(1, -3));
            nonTipSideHand.Add(new Vector2(1, -3));
            nonTipSideHand.Add(new Vector2(1, -3));
            nonTipSideHand.Add(new Vector2(2, 1));

            // death
            nonTipSideHand.Add(new Vector2(2, 11));
            nonTipSideHand.Add(new Vector2(3, 10));
            nonTipSideHand.Add(new Vector2(2, 11));
            nonTipSideHand.Add(new Vector2(4, 13));
            nonTipSideHand.Add(new Vector2(4, 12));
            nonTipSideHand.Add(new Vector2(4, 13));

            LancerAnimation.nonTipSideHand = nonTipSideHand;


            // Same layout as nonTipSideHand, entry for entry. Both lists are indexed by the same
            // frame id, so they must stay the same length.
            List<Vector2> tipSideHand = new List<Vector2>();

            tipSideHand.Add(new Vector2(-7, 1));
            tipSideHand.Add(new Vector2(-7, 1));
            tipSideHand.Add(new Vector2(-7, 1));
            tipSideHand.Add(new Vector2(-7, 1));
            tipSideHand.Add(new Vector2(-7, 1));
            tipSideHand.Add(new Vector2(-7, 1));
            tipSideHand.Add(new Vector2(-7, 1));

            // attack f
            tipSideHand.Add(new Vector2(-1, 2));
            tipSideHand.Add(new Vector2(2, 3));
            tipSideHand.Add(new Vector2(2, 3));
            tipSideHand.Add(new Vector2(3, 3));
            tipSideHand.Add(new Vector2(-7, 3));
            tipSideHand.Add(new Vector2(2, 3));
            tipSideHand.Add(new Vector2(3, 3));
            tipSideHand.Add(new Vector2(-6, 4));
            tipSideHand.Add(new Vector2(-6, 4));

            // dodge
            tipSideHand.Add(new Vector2(-7, 4));
            tipSideHand.Add(new Vector2(-7, 5));
            tipSideHand.Add(new Vector2(-5, 3));
            tipSideHand.Add(new Vector2(-5, 3));
            tipSideHand.Add(new Vector2(-5, 3));
            tipSideHand.Add(new Vector2(-7, 5));
            tipSideHand.Add(new Vector2(-7, 4));

            // attack up
            tipSideHand.Add(new Vector2(6, 3));
            tipSideHand.Add(new Vector2(-4, 2));
            tipSideHand.Add(new Vector2(1, -1));
            tipSideHand.Add(new Vector2(1, -10));
            tipSideHand.Add(new Vector2(1, -10));
            tipSideHand.Add(new Vector2(1, -10));
            tipSideHand.Add(new Vector2(-7, 1));

            // death
            tipSideHand.Add(new Vector2(-9, 11));
            tipSideHand.Add(new Vector2(-9, 10));
            tipSideHand.Add(new Vector2(-9, 11));
            tipSideHand.Add(new Vector2(-8, 13));
            tipSideHand.Add(new Vector2(-8, 12));
            tipSideHand.Add(new Vector2(-8, 13));
            
            LancerAnimation.tipSideHand = tipSideHand;
        }
    }
}
