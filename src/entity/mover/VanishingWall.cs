/*
 * 16×16 door tile linked to a VanishingWallButton by buttonId. Draw shows frame 1 when isOpen is
 * set and frame 0 otherwise. isOpen is public and is not changed in this class.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.graphics;
using SharedProject1.stage;

namespace SharedProject1.entity.mover
{
    class VanishingWall : Mover
    {
        public readonly int buttonId; //どのスイッチで開くか

        private VanishingWallButton button;

        public bool isOpen;

        public VanishingWall(Stage stage, Vector2 position, int buttonId)
            : base(stage)
        {
            
            this.position = position;
            sprite = Art.Door;
            SetSize(new Vector2(16, 16));
            this.buttonId = buttonId;
            this.button = null;
            this.isOpen = false;
        }

        public override void Update()
        {
            // The lookup repeats each Update until a match exists. If several buttons share the
            // id, the last one in stage.buttons is kept.
            if (button == null)
            {
                foreach (VanishingWallButton b in stage.buttons)
                {
                    if (buttonId == b.id)
                    {
                        button = b;
                    }
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            int id = (isOpen ? 1 : 0);
            sprite.Draw(spriteBatch, position, id);
        }
    }
}
