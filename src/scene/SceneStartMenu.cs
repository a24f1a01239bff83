/*
 * Shows the start menu by installing StartMenuUI as the current UI and playing the title sound on
 * construction; Update stays empty because Input.Update drives the UI.
 */
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.effect;
using SharedProject1.input;
using SharedProject1.sound;
using SharedProject1.ui;

namespace SharedProject1.scene
{
    class SceneStartMenu : Scene
    {
        int baseSize = (int) Game1.ScreenSize.X / 80;
     
        public SceneStartMenu()
        {
            Input.CurrentUI = new StartMenuUI();
            Sound.Title.Play();
        }

        public override void Update()
        {
           
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            Input.CurrentUI.Draw(spriteBatch);
        }
    }
}
