/*
 * Needle magic lets the player stand on needles for 600 units of PlaySpeed (600 frames at speed
 * 1). Once the timer drops below zero, it clears canStandOnNeedle and expires.
 */
using SharedProject1.stage;
using SharedProject1.effect.stage;
using SharedProject1.sound;
using SharedProject1.entity.mover.player;

namespace SharedProject1.entity.mover.item.magic
{
	sealed class NeedleMagic : Magic
	{
		float timer;
		readonly float END_TIMER;

		public NeedleMagic(Stage stage, Player player) : base(stage, player)
		{
			END_TIMER = 600f;
			timer = END_TIMER;
			player.canStandOnNeedle = true;
		}
		
		public override void Run()
		{
			timer -= Entity.PlaySpeed;
		}

		public override bool IsExpired()
		{
			if (timer < 0) {
				EndMagic();
				return true;
			}
			return false;
		}

		public override void EndMagic()
		{
			player.canStandOnNeedle = false;
		}
	}
}
