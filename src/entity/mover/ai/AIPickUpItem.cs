/*
 * Lets the player collect falling items by testing the player's body against every item on the
 * stage on each update. Each touched item goes to PickUpItem, which branches on the item's runtime
 * type. Recovery items heal the player. Memory, weapon and scroll items set a flag in the shared
 * GameData singleton and save it. Treasures only play a sound. Every collected item is marked
 * expired so the stage can remove it, except a recovery item whose heal is refused.
 */
using SharedProject1.entity.mover.player;
using SharedProject1.game_parameter;
using SharedProject1.util;
using SharedProject1.entity.collision;
using SharedProject1.entity.mover;
using SharedProject1.entity.mover.item;
using SharedProject1.sound;
using System.Threading.Tasks;

namespace SharedProject1.entity.mover.ai {
    /**
     * プレイヤーの移動AI、アイテムを取るだけ。
     */
    class AIPickUpItem : AI
    {

        /// <summary>
        /// Amount healed by one recovery item, read once from the game parameters when the class is
        /// first used.
        /// </summary>
        private static readonly float HP_RECOVERY = GameParameter.Player.hpRecoveryByItem;

        private readonly Player player;

        /**
         * プレイヤーの移動AI、アイテムとるだけ。
         * 
         * @param player プレイヤー。
         */
        public AIPickUpItem(Player player) : base(player)
        {
            this.player = player;
        }


        /**
         * アイテムをとった処理をする
         */
        public override void Update()
        {
            // A dead player collects nothing.
            if (player.IsDead())
            {
                return;
            }

            // アイテムをとったら消す
            foreach (FallingItem item in stage.items)
            {
                if (Collision.on(player.Body, item.Body))
                {
                    PickUpItem(item);
                }
            }
        }

        // アイテムをとったときの処理分け。
        private void PickUpItem(FallingItem item)
        {
            if (item is ItemRecovery)
            {

                // The item is consumed only when Heal returns true, so a refused heal leaves the
                // heart on the stage to be picked up later.
                if (player.Heal(HP_RECOVERY))
                {
                    Sound.GetHeart.Play();
                    item.isExpired = true;
                }
            }
            else if (item is ItemMemory)
            {
                ItemMemory memory = (ItemMemory)item;

                // Records the pickup per stage and per item id, so the flag lookup depends on both
                // numbers being valid for those tables.
                GameData.Instance.ItemMemoryPickedUp[memory.StageNumber][memory.Id] = true;

                // The save runs on a pool thread while the item is expired and the sound is
                // played. Wait then blocks this update until the save has finished.
                Task task = new Task(() =>
                {
                    GameData.Instance.Save();
                });
                task.Start();

                item.isExpired = true;
                Sound.GetItem.Play();
                task.Wait();
            }
            else if (item is ItemWeapon)
            {
                // The weapon uses a single flag, unlike memories and scrolls, which are indexed by
                // id.
                GameData.Instance.ItemWeaponPickedUp = true;
                
                Task task = new Task(() =>
                {
                    GameData.Instance.Save();
                });
                task.Start();

                item.isExpired = true;
                Sound.GetItem.Play();
                task.Wait();
            }
            else if (item is ItemScroll)
            {
                ItemScroll scroll = (ItemScroll)item;

                GameData.Instance.ItemScrollPickedUp[scroll.Id] = true;

                Task task = new Task(() =>
                {
                    GameData.Instance.Save();
                });
                task.Start();

                item.isExpired = true;
                Sound.GetScroll.Play();
                task.Wait();
            }
            else if (item is Treasure)
            {
                // Treasure changes no GameData flag here and starts no save.
                item.isExpired = true;
                Sound.GetTreasure.Play();
            }
            else
            {
                // Any other item type is simply removed on contact.
                item.isExpired = true;
            }
        }
    }
}
