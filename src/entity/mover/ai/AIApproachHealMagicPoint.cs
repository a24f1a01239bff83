/*
 * AI that places a 64×64 heal area at the mover's position. On every Update, while the area is not
 * expired and overlaps the player, it calls recoveryMagicPoint(100). The area counts time by
 * PlaySpeed and expires once that time exceeds BossPillerOfFire.FLARING_TIME.
 */
using SharedProject1.entity.mover.enemy.boss;
using SharedProject1.graphics;
using SharedProject1.stage;
using Microsoft.Xna.Framework;

namespace SharedProject1.entity.mover.ai
{
	class AIApproachHealMagicPoint : AI
	{
		RangeBox range;

		public AIApproachHealMagicPoint(Mover mover) : base(mover)
		{
			range = new RangeBox(mover.stage, mover.position);
			mover.AddEntity(range);
		}

		public override void Update()
		{
			// The overlap test reads the area's position and Size, not its body box.
			if (!range.isExpired && collision.Collision.on(range, stage.player))
			{
				stage.player.recoveryMagicPoint(100);
			}
		}

		public class RangeBox : Mover
		{
			private float timer;

			public RangeBox(Stage stage, Vector2 position) : base(stage, 0)
			{
				this.position = position;
				timer = 0;
				canHitWall = false;

				SetSize(new Vector2(64, 64));
				sprite = Art.HealRange;
				body.LeftTop = new Vector2(-32, -16);
				body.RightBottom = new Vector2(32, 32);
			}

			public override void Update()
			{
				base.Update();

				timer += PlaySpeed;

				if (timer > BossPillerOfFire.FLARING_TIME)
				{
					isExpired = true;
				}
			}
		}
	}
}
