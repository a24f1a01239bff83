/*
 * Button whose sprite matches its press direction. Once pressed, it plays a DoorOpeningEvent
 * carrying its id.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.graphics;
using SharedProject1.stage;
using SharedProject1.stage_event;

namespace SharedProject1.entity.mover
{
    class VanishingWallButton : Button
    {
        public readonly int id; //どのドアを開くか

        public VanishingWallButton(Stage stage, Vector2 position,int id,Type type)
            : base(stage, position,type)
        {
            if (type == Type.Normal)
            {
                this.sprite = Art.Button;
                
            }
            else
            {
                this.sprite = Art.ButtonInverse;
            }
            this.id = id;
        }

        public override void ProcessAfterPushed()
        {
            // Marks an event as playing, pushes the door event, then starts playback from the top
            // of the stack.
            EventManager.PushPlayingEvent();

            EventManager.PushEvent(new DoorOpeningEvent(id));

            EventManager.PlayStackTopEvent();
        }
    }
}
