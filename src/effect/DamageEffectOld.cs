/*
 * Spawns two hit flashes at an entity. step adds an orange ShockWave on its first call and a white
 * one on its third, and registers each with Game1 as both drawer and stepper. It returns true from
 * the third call on. Each ShockWave re-rolls two random angles every step and reports completion
 * after six steps.
 */
using SharedProject1.entity;
using SharedProject1.graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
namespace SharedProject1.effect
{

	class DamageEffectOld : Stepper
	{
		private int count;
		private readonly Entity entity;

		private static readonly Color white = new Color(1f, 0.9f, 0.9f);
		private static readonly Color orange = new Color(1f, 0.5f, 0.0f);

		public DamageEffectOld(Entity entity)
		{
			count = 0;
			this.entity = entity;
		}

		public bool step()
		{
			// count is 0 on the first call and 2 on the third, and the second call spawns nothing,
			// so one idle step separates the two flashes.
			if (count == 0)
			{
				ShockWave hit = new ShockWave(getEmitPos(), orange);
				Game1.Instance.addDrawer(hit);
				Game1.Instance.addStepper(hit);
			}
			else if (count == 2)
			{
				ShockWave hit = new ShockWave(getEmitPos(), white);
				Game1.Instance.addDrawer(hit);
				Game1.Instance.addStepper(hit);
			}

			count++;

			return count >= 3;
		}

		/// <summary>
		/// Offsets position by half of Size, e.g. position (100, 50) with Size (32, 32) gives (116,
		/// 66).
		/// </summary>
		private Vector2 getEmitPos()
		{
			return entity.position + entity.Size / 2;
		}

		private static readonly Random r = new Random();

		/// <summary>
		/// Scales NextDouble's [0, 1) into [min, max); every ShockWave shares this one static
		/// Random.
		/// </summary>
		private static float rand(double min, double max)
		{
			return (float)(r.NextDouble() * (max - min) + min);
		}

		private class ShockWave : Drawer, Stepper
		{
			private readonly static Rectangle drawBounds = new Rectangle(-5, -5, 10, 10);
			private const int maxCount = 6;
			private Vector2 position;
			private float rotate;
			private float rotate2;
			private int count;
			private Color color;

			public ShockWave(Vector2 position, Color color) : base(DrawMode.World)
			{
				this.position = position;
				this.rotate = DamageEffectOld.rand(0, MathHelper.TwoPi);
				this.rotate2 = DamageEffectOld.rand(0, MathHelper.TwoPi);
				this.color = color;
			}

			public bool step()
			{
				rotate = DamageEffectOld.rand(0, MathHelper.TwoPi);
				rotate2 = DamageEffectOld.rand(0, MathHelper.TwoPi);
				count++;
				return finish();
			}

			public override bool draw(SpriteBatch s)
			{
				return finish();
			}

			private bool finish()
			{
				return count >= maxCount;
			}

		}

	}
}
