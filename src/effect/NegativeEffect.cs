/*
 * Singleton post effect that draws the scene render target through a shader whose Radius grows on
 * Start and shrinks on End. Start registers the instance once and cancels any shrink in progress.
 * It then eases radius from 0 to 2.2. End starts a shrink from the current radius and cancels the
 * grow.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.util;

namespace SharedProject1.effect
{
	class NegativeEffect : PostDrawer
	{
		private static NegativeEffect instance;
		private Effect effect;
		private float radius = 0;

		private static NegativeEffect Instance => instance == null ? instance = new NegativeEffect() : instance;

		private static Ease startEase, endEase;
		private static bool hasAdded = false;
		private NegativeEffect() : base()
		{
		}

		public static void Start()
		{
			if (!hasAdded)
			{
				Game1.Instance.addDrawer(Instance);
				hasAdded = true;
			}

			if (endEase != null) endEase.kill();

			startEase = new Ease().easeOut().inputRange(0, 50).outputRange(0, 2.2f).autoRun(v => Instance.radius = v).autoRemove();
		}

		static NegativeEffect()
		{
		}

		public static void End()
		{
			// The output range is fixed from radius at the moment End is called, e.g. ending at
			// 1.1 eases over 0 to 1.1, and setOnEnd sets radius to 0. startEase is dereferenced
			// here, so Start must have run first.
			endEase = new Ease().easeIn().reverse().inputRange(0, 20).outputRange(0, Instance.radius).autoRun(v => Instance.radius = v).autoRemove().setOnEnd(() => Instance.radius = 0);
			startEase.kill();
		}

		public override bool draw(RenderTarget2D renderTarget, SpriteBatch spriteBatch)
		{
			this.effect.Parameters["ViewportSize"].SetValue(new Vector2(Game1.Instance.GraphicsDevice.PresentationParameters.BackBufferWidth, Game1.Instance.GraphicsDevice.PresentationParameters.BackBufferHeight));
			this.effect.Parameters["Radius"].SetValue(radius);


			spriteBatch.Begin(effect: this.effect, sortMode: SpriteSortMode.Deferred, samplerState: SamplerState.LinearWrap);

			Rectangle fullRect = new Rectangle(0, 0, Game1.Instance.GraphicsDevice.PresentationParameters.BackBufferWidth, Game1.Instance.GraphicsDevice.PresentationParameters.BackBufferHeight);
			spriteBatch.Draw(renderTarget, fullRect, Color.White);

			spriteBatch.End();
			// Always returns false; hasAdded ensures Start adds the instance only once.
			return false;
		}

	}
}
