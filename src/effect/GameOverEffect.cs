/*
 * Full-screen game-over post effect. Start registers the singleton as a drawer, builds easing
 * transitions that write into local variables, and stores in currentDraw a closure that reads
 * those variables. draw runs that closure on the scene render target: it draws the target through
 * the shader with the current height and three angles, then overlays a fading GAME OVER caption.
 * Start resets killFlag to false, and draw returns it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.graphics;
using SharedProject1.util;

namespace SharedProject1.effect
{
	class GameOverEffect : PostDrawer
	{
		static GameOverEffect instance;
		Effect effect;

		bool killFlag;

		delegate void Draw(SpriteBatch spriteBatch, RenderTarget2D renderTarget);

		static Draw currentDraw;

		/// <summary>
		/// Created lazily on first use; the constructor is private, so this is the only instance.
		/// </summary>
		static GameOverEffect Instance => instance ?? (instance = new GameOverEffect());

		GameOverEffect()
		{
		}

		public static void Start()
		{
			Game1.Instance.addDrawer(Instance);

			// These locals are captured by both the easing callbacks and currentDraw, so whatever
			// values the eases write are what the next draw call sends to the shader.
			float alpha = 0;
			float height = 0;
			float angle = (float)Math.PI / 2;
			float angle2 = (float)Math.PI / 2;
			float angle3 = (float)Math.PI / 2;

			var fadeInTransition = new Ease().easeOut().inputRange(0, 100);
			var heightTransition = new Ease().easeOut().inputRange(0, 50).outputRange(0, 0.2f);
			// Each angle transition's output runs from π/2, the starting angle, toward 0.2; the
			// three differ only in through's second argument.
			var angleTransition = new Ease().through(1, 0.01f).inputRange(0, 20).outputRange(angle, 0.2f);
			var angleTransition2 = new Ease().through(1, 0.015f).inputRange(0, 20).outputRange(angle2, 0.2f);
			var angleTransition3 = new Ease().through(1, 0.02f).inputRange(0, 20).outputRange(angle3, 0.2f);

			fadeInTransition.autoRun(v => alpha = v).chain(heightTransition, v => height = v).chain(new[] { angleTransition, angleTransition2, angleTransition3 }, new[] { (Ease.Run)((float v) => angle = v), (Ease.Run)((float v) => angle2 = v), (Ease.Run)((float v) => angle3 = v) });

			var color = new Color(1f, 1f, 1f, 1f);
			currentDraw = (SpriteBatch spriteBatch, RenderTarget2D renderTarget) =>
			{
				var effect = Instance.effect;
				effect.Parameters["ViewportSize"].SetValue(new Vector2(Game1.Instance.GraphicsDevice.PresentationParameters.BackBufferWidth, Game1.Instance.GraphicsDevice.PresentationParameters.BackBufferHeight));
				effect.Parameters["Height"].SetValue(height);
				// Angles reach the shader as cosine and sine pairs, e.g. the starting angle π/2
				// gives Cos 0 and Sin 1.
				effect.Parameters["Cos"].SetValue((float)Math.Cos(angle));
				effect.Parameters["Sin"].SetValue((float)Math.Sin(angle));
				effect.Parameters["Cos2"].SetValue((float)Math.Cos(angle2));
				effect.Parameters["Sin2"].SetValue((float)Math.Sin(angle2));
				effect.Parameters["Cos3"].SetValue((float)Math.Cos(angle3));
				effect.Parameters["Sin3"].SetValue((float)Math.Sin(angle3));

				spriteBatch.Begin(effect: effect, sortMode: SpriteSortMode.Deferred, samplerState: SamplerState.LinearWrap);

				var fullRect = new Rectangle(0, 0, Game1.Instance.GraphicsDevice.PresentationParameters.BackBufferWidth, Game1.Instance.GraphicsDevice.PresentationParameters.BackBufferHeight);
				spriteBatch.Draw(renderTarget, fullRect, Color.White);

				spriteBatch.End();

				// Alpha becomes a byte by multiplying by 255, e.g. 0.5 gives 127.
				color.A = (byte)(alpha * 0xff);

				DrawCenterString(spriteBatch, "GAME OVER", new Vector2(640, 360), color);
			};

			Instance.killFlag = false;
		}

		public static void End()
		{
		}

		public override bool draw(RenderTarget2D renderTarget, SpriteBatch spriteBatch)
		{
			currentDraw(spriteBatch, renderTarget);
			return killFlag;
		}

		/// <summary>
		/// Centres msg on pos by subtracting half its measured size, and draws it in its own
		/// additive batch, so the caller must not have a batch open.
		/// </summary>
		private static void DrawCenterString(SpriteBatch spriteBatch, string msg, Vector2 pos, Color color)
		{
			var length = Art.Font.MeasureString(msg);

			spriteBatch.Begin(sortMode: SpriteSortMode.Deferred, blendState: BlendState.Additive);
			spriteBatch.DrawString(Art.Font, msg, pos - length / 2, color);
			spriteBatch.End();
		}


	}
}
