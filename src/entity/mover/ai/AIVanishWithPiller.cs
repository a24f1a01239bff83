/*
 * Turns the mover into a BossPillerOfFire when it touches a wall on either side, lands or hits its
 * head. The pillar spawns 22 units up on Y from the mover's position, and then the mover expires.
 * The BossCharcoal passed in is both the mover and the source of the IsRed flag given to the
 * pillar.
 */
using SharedProject1.entity.mover.enemy.boss;

namespace SharedProject1.entity.mover.ai
{
    /**
     * バーナーキャラコールの炎弾の挙動を制御するAIクラス
     */
    class AIVanishWithPiller : AI
    {
        private BossCharcoal charcoal;

        public AIVanishWithPiller(BossCharcoal charcoal) : base(charcoal)
        {
            this.charcoal = charcoal;
        }

        public override void Update()
        {
            if (mover.canRightWallkick || mover.canLeftWallkick || mover.landing || mover.hitHead)
            {
                // The pillar is added through the mover before the mover is expired.
                mover.AddEntity(new BossPillerOfFire(stage, mover.position - new Microsoft.Xna.Framework.Vector2(0, 22), charcoal.IsRed));
                mover.isExpired = true;
            }
        }
    }
}
