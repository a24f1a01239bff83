/*
 * Abstract drawable tagged with a DrawMode chosen at construction, whose draw takes a SpriteBatch
 * and returns a bool.
 */
using Microsoft.Xna.Framework.Graphics;

namespace SharedProject1.effect
{

    public abstract class Drawer
    {
        public enum DrawMode { World, Screen, PostEffect }

        public DrawMode mode;

        public abstract bool draw(SpriteBatch s);

        public Drawer(DrawMode mode)
        {
            this.mode = mode;
        }
    }
}
