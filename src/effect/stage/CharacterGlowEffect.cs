/*
 * Back-layer glow drawn at a mover's position, using the player glow sprite for a Player and the
 * enemy one otherwise. Once the mover is dead, count advances by PlaySpeed and the glow's alpha
 * eases from 1 to 0 over 35. Update returns true when the mover expires.
 */
using SharedProject1.entity;
using SharedProject1.entity.mover;
using SharedProject1.entity.mover.player;
using SharedProject1.graphics;
using SharedProject1.util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SharedProject1.effect.stage
{
	class CharacterGlowEffect : StageEffect
	{
		static readonly Easing alphaEasing = EasingDesign.Quad().In().InputRange(35).StartGoal(1, 0);

		readonly Mover mover;
		readonly Sprite glow;
		float count;

		public CharacterGlowEffect(Mover mover) : base(Depth.Back, new Vector2(32, 32))
		{
			this.mover = mover;
			glow = mover is Player ? Art.GlowPlayer : Art.GlowEnemy;
		}

		public override bool Update()
		{
			if (mover.IsDead()) count += Entity.PlaySpeed;
			return mover.isExpired;
		}

		public override void Draw(SpriteBatch spriteBatch)
		{
			var alpha = alphaEasing.Value(count);

			System.Action drawing = () =>
			{
				glow.Draw(spriteBatch, mover.position);
			};

			// DrawLucent restarts the world batch with this alpha around the sprite draw.
			Drawing.DrawLucent(spriteBatch, alpha, drawing);
		}

		protected override Vector2 EffectPos => mover.position;
	}
}
