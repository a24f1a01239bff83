/*
 * Ends the game when the player dies, either because HP is gone or because the player has left the
 * stage vertically past the edge that gravity points to. The first time this holds, it plays the
 * death sound and pushes a GameOverEvent for the current stage onto the event stack, then starts
 * it. It also stops gliding and removes the hook. A flag keeps these steps from repeating on later
 * updates.
 */
using SharedProject1.entity.mover.player;
using SharedProject1.sound;
using SharedProject1.stage_event;

namespace SharedProject1.entity.mover.ai
{
    /**
     * プレイヤーの死亡を判定するAI。
     */
    class AIPlayerDeath : AI
    {
        Player player;
        /// <summary>
        /// Set after the game-over event is pushed so the event, the sound and the cleanup happen
        /// only once.
        /// </summary>
        bool havePushedEvent;

        public AIPlayerDeath(Player player) : base(player)
        {
            this.player = player;
        }

        /**
         * HPがなくなるかステージ外に落ちたらゲームオーバーにする
         */
        public override void Update()
        {
            // With normal gravity the limit is one chip below the stage bottom,
            // (Height+1)*chipSize. With inverted gravity it is one chip above the top, -chipSize.
            // Because && binds tighter than ||, each limit is checked only for its matching
            // gravity direction.
            if(player.hp <= 0 || ((player.position.Y > (stage.Height+1)*stage.chipSize) && !player.gravityInvert || (player.position.Y < -1*stage.chipSize) && player.gravityInvert))
            {
                if (!havePushedEvent)
                {
                    Sound.PlayerDeath.Play();
                    // The current event is pushed first, then GameOverEvent on top of it, so
                    // PlayStackTopEvent starts the game-over event.
                    EventManager.PushPlayingEvent();
                    EventManager.PushEvent(new GameOverEvent(stage.StageNumber));
                    EventManager.PlayStackTopEvent();
                    havePushedEvent = true;

                    player.endGliding = true;

                    // The hook is expired and its reference cleared so it does not stay on the
                    // stage after death.
                    if (player.hook != null)
                    {
                        player.hook.isExpired = true;
                        player.hook = null;
                    }
                }
            }
        }
    }
}
