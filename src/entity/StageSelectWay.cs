/*
 * Invisible trigger region on the stage-select map. The first time the player overlaps it, it
 * places the player at jumpPosition and changes to stage stageNum. isUsed is set before the events
 * are pushed and is never cleared here, so each instance fires once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.stage;
using SharedProject1.stage_event;

namespace SharedProject1.entity
{
    class StageSelectWay : Entity
    {
        private int stageNum;

        private Vector2 jumpPosition;
        private bool isUsed;

        public StageSelectWay(Stage stage,Vector2 position,Vector2 size,int stageNum, Vector2 jumpPosition)
            : base(stage)
        {
            this.position = position;
            this.stageNum = stageNum;
            this.jumpPosition = jumpPosition;
            SetSize(size);
        }

        public override void Update()
        {
            if (collision.Collision.on(stage.player, this))
            {
                if (!isUsed)
                {
                    isUsed = true;

                    EventManager.PushPlayingEvent();

                    EventManager.PushEvent(new PlayerPositionSettingEvent(jumpPosition));

                    // The flag is (moving left) XOR gravityInvert, so leftward motion with
                    // inverted gravity yields false.
                    EventManager.PushEvent(new ChangeStageEvent(stageNum, stage.player.velocity.X < 0 ^ stage.player.gravityInvert)); //reversedの対策

                    EventManager.PlayStackTopEvent();
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
        }
    }
}
