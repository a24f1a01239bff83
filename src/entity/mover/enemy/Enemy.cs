/*
 * Base for every enemy mover; it adds only whether the enemy can be hurt.
 */
using SharedProject1.stage;

namespace SharedProject1.entity.mover.enemy
{
    internal abstract class Enemy : Mover
    {
        public Enemy(Stage stage, float maxHp)
                : base(stage, maxHp)
        {
        }

        public abstract bool CanBeHurt();
    }
}
