/*
 * One blood particle whose position and size are computed from an accumulated count rather than
 * stored. Update advances count by Entity.PlaySpeed, and Draw samples both easings at that count.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SharedProject1.entity;
using SharedProject1.graphics;
using SharedProject1.stage;
using SharedProject1.util;

namespace SharedProject1.effect.stage
{
	class BloodParticle
	{
		Vector2 firstPos;
		EasingVector2 posEasing;
		Easing sizeEasing;
		float count;

		public BloodParticle(Vector2 firstPos, Vector2 endPos)
		{
			posEasing = EasingDesign.Linear().StartGoal(firstPos, endPos).InputRange(0, 15);
			// Size uses input range 3 to 15, against position's 0 to 15, and shrinks from 10 to 0
			// with a quadratic ease-in.
			sizeEasing = EasingDesign.Quad().In().StartGoal(10, 0).InputRange(3, 15);
			this.firstPos = firstPos;
		}

		public void Update()
		{
			count += Entity.PlaySpeed;
		}

		public void Draw(SpriteBatch spriteBatch)
		{
			var pos = posEasing.Value(count);
			var size = sizeEasing.Value(count);
			Drawing.DrawWithSize(spriteBatch, Art.BloodParticle, pos, size * Vector2.One);
		}
	}

}
