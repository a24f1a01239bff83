/*
 * Singleton holding a front and a back list of screen effects. AddScreenEffect files each effect
 * by its LayerDepth. Update runs every effect's Update and drops those that return true, and each
 * Draw method draws one list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace SharedProject1.effect
{
	class EffectManager
	{
		public static EffectManager Instance { get; private set; } = new EffectManager();

		private readonly List<ScreenEffect> screenFrontEffects = new List<ScreenEffect>();
		private readonly List<ScreenEffect> screenBackEffects = new List<ScreenEffect>();

		private EffectManager()
		{
		}

		public void Update()
		{
			// Each effect's Update runs once per call, and a true return removes that effect in
			// the same pass.
			screenFrontEffects.RemoveAll(e => e.Update());
			screenBackEffects.RemoveAll(e => e.Update());
		}

		public void DrawScreenFrontEffect(SpriteBatch spriteBatch)
		{
			screenFrontEffects.ForEach(e => { e.Draw(spriteBatch); });
		}

		public void DrawScreenBackEffect(SpriteBatch spriteBatch)
		{
			screenBackEffects.ForEach(e => { e.Draw(spriteBatch); });
		}

		public void AddScreenEffect(ScreenEffect e)
		{
			switch (e.LayerDepth)
			{
				case ScreenEffect.Depth.Front:
					screenFrontEffects.Add(e);
					break;

				case ScreenEffect.Depth.Back:
					screenBackEffects.Add(e);
					break;
			}
		}

		/// <summary>
		/// Clearing drops effects without calling their Update or Draw again.
		/// </summary>
		public void InitScreenFrontEffect()
		{
			screenFrontEffects.Clear();
		}
		public void InitScreenBackEffect()
		{
			screenBackEffects.Clear();
		}
	}
}
