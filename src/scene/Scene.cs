/*
 * Abstract base that gives every scene a per-frame Update step and a SpriteBatch-based Draw step.
 */
using Microsoft.Xna.Framework.Graphics;

namespace SharedProject1.scene
{
    /// <summary>
    /// UpdateとDrawだけを持ったクラス
    /// 
    /// </summary>
    abstract class Scene
    {
        public abstract void Update();
        public abstract void Draw(SpriteBatch spriteBatch);
    }
}
