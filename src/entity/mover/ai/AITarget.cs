/*
 * Once its mover is dead, spawns a VanishingWallOpenEffect at the mover's position and marks the
 * mover expired.
 */
using SharedProject1.entity.mover.player;
using SharedProject1.stage;
using Microsoft.Xna.Framework;
using SharedProject1.effect.stage;

namespace SharedProject1.entity.mover.ai
{
	class AITarget : AI
	{
		public AITarget(Mover mover) : base(mover)
		{
		}

		public override void Update()
		{
			if (mover.IsDead())
			{
				stage.AddEffect(new VanishingWallOpenEffect(mover.position));
				mover.isExpired = true;
			}
		}
	}
}
