/*
 * Lets a weapon damage enemies. Each update tests the weapon's attack hitbox against every enemy
 * that is alive, can be hurt and has not yet been damaged by this AI, and hurts each one it
 * overlaps. If the weapon is set to expire on hit, the first successful hit marks it expired and
 * ends the scan.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using SharedProject1.effect.stage;
using SharedProject1.entity.collision;
using SharedProject1.entity.mover.enemy;
using SharedProject1.entity.mover.item;

namespace SharedProject1.entity.mover.ai
{
    class AIDamageToEnemy : AI
    {
        private readonly float atk;
        private readonly bool expireIfHits;
        private Weapon weapon;

        /// <summary>
        /// Enemies this instance has already hurt. The set only grows, so each enemy takes at most
        /// one successful hit for the weapon's lifetime, and a failed Hurt leaves the enemy open to
        /// later hits.
        /// </summary>
        private readonly HashSet<Enemy> alreadyDamaged = new HashSet<Enemy>();

        public AIDamageToEnemy(Weapon mover, float atk, bool expireIfHits) : base(mover)
        {
            weapon = mover;
            this.atk = atk;
            this.expireIfHits = expireIfHits;
        }

        public AIDamageToEnemy(Weapon mover, float atk) : this(mover, atk, false) { }

        public override void Update()
        {
            Box hitbox = weapon.AttackHitBox();
            foreach (var enemy in stage.enemies) {
                if (!enemy.IsDead() && enemy.CanBeHurt() && !alreadyDamaged.Contains(enemy)) {
                    if (Collision.on(hitbox, enemy.Body)) {
                        bool successToHit = Hurt(enemy);
                        if (successToHit && expireIfHits) {
                            mover.isExpired = true;
                            return;
                        }
                    }
                }
            }
        }

        private bool Hurt(Enemy enemy)
        {
            bool succeeded = enemy.Hurt(atk);
            if (succeeded) {
                alreadyDamaged.Add(enemy);
                // The damage effect appears midway between the weapon's position and the enemy's
                // position.
                Vector2 effectPos = (mover.position + enemy.position) / 2.0f;
                stage.AddEffect(new DamageEffect(effectPos));
                if (SlowsAfterDamage()) {
                    stage.StartAfterDamageSlow();
                }
            }
            return succeeded;
        }

        private bool SlowsAfterDamage()
        {
            // Only a NinjaSword hit starts the stage's after-damage slowdown.
            return mover is item.NinjaSword;
        }
    }
}
