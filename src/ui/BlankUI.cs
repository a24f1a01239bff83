/*
 * A UI that adds nothing: its overrides only call the UI base methods, which do nothing.
 */
using Microsoft.Xna.Framework.Graphics;

namespace SharedProject1.ui {
    class BlankUI : UI {
        public BlankUI() { }

        public override void Update() {

            base.Update();
        }

        public override void Draw(SpriteBatch spriteBatch) {
            base.Draw(spriteBatch);
        }
    }
}
