/*
 * Spawns a recovery item where an entity stands and throws it with a random sideways speed. The
 * three speeds are copied from the general parameters once, in the constructor.
 */
using Microsoft.Xna.Framework;
using SharedProject1.entity.mover.item;
using SharedProject1.game_parameter;
using SharedProject1.stage;
using SharedProject1.util;

namespace SharedProject1.entity.mover.enemy
{
    class DroppingItem
    {
        private readonly GeneralParameter param = GameParameter.General;

        private readonly float DropItemInitSpeedY;
        private readonly float DropItemSpeedXMin;
        private readonly float DropItemSpeedXMax;

        private readonly Stage stage;
        private readonly Entity entity;

        public DroppingItem(Stage stage, Entity entity)
        {
            this.stage = stage;
            this.entity = entity;
            DropItemInitSpeedY = param.itemDrop.initSpeedY;
            DropItemSpeedXMin = param.itemDrop.speedXMin;
            DropItemSpeedXMax = param.itemDrop.speedXMax;
        }

        /// <summary>
        /// Each call creates and adds a new item, so two calls drop two items. Subtracting from
        /// velocity.Y pushes the item toward smaller Y.
        /// </summary>
        public void Do()
        {
            var item = new ItemRecovery(stage, entity.position, true, 0, 9);
            item.velocity.Y -= DropItemInitSpeedY;
            // Sideways speed is between DropItemSpeedXMin and DropItemSpeedXMax, either way.
            item.velocity.X += RandSign()*MyRandom.Unif(DropItemSpeedXMin, DropItemSpeedXMax);
            stage.Add(item);
        }

        /// <summary>
        /// Returns 1 or -1 and never 0, so the sign only picks the direction and the item always
        /// gets some sideways speed.
        /// </summary>
        private static int RandSign()
        {
            return MyRandom.UnifElement(new[] {1, -1});
        }
    }
}
