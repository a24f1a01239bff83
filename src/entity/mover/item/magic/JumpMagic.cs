/*
 * Hi-jump magic gives three boosted jumps at √2 times the normal jump speed. A boost fires on the
 * frame a normal jump leaves the floor. JumpedOnFloor then blocks another boost until landing, a
 * ladder, losing the straw man, a wall or head hit while falling, gliding or a gravity flip resets
 * it. The magic expires when no jumps remain and the last boosted jump has ended.
 */
using System;
using SharedProject1.entity.mover.item;
using SharedProject1.entity.mover.player;
using SharedProject1.effect.stage;
using SharedProject1.graphics;
using SharedProject1.sound;
using SharedProject1.stage;
using SharedProject1.game_parameter;
using SharedProject1.ui;
using SharedProject1.input;
using SharedProject1.effect;

namespace SharedProject1.entity.mover.item.magic
{
	sealed class JumpMagic : Magic
	{
		public int JumpCounter { get; private set; }
		readonly int ALL_JUMP_NUM = 3;
		readonly float JUMP_SPEED = GameParameter.Player.jumpSpeed;
		bool JumpedOnFloor;


		public JumpMagic(Stage stage, Player player) : base(stage, player)
		{
			JumpCounter = ALL_JUMP_NUM;
			stage.AddEffect(new AbilityUpEffect(player));
			Sound.DriveMagic.Play();
		}
		
		public override void Run()
		{
			if (Input.CurrentUI is GameUI) {
				((GameUI) Input.CurrentUI).ShouldDrawMagicIcons[0] = true;
				((GameUI) Input.CurrentUI).JumpMagicRemains = JumpCounter;
			}
			AddDebugMessage("Jump Magic remain: " + JumpCounter);
			// The up input must be new this frame (last direction neutral), and velocity.Y below
			// zero marks a jump that has just started from the floor.
			if (player.landing && !player.sliding && !player.climbingLadder && Input.GetMovementDirection().Y < 0 && Input.GetLastMovementDirection().Y == 0 && player.velocity.Y < 0f && !JumpedOnFloor) {
				JumpCounter--;
				player.velocity.Y = JUMP_SPEED * (float) Math.Sqrt(2);
				JumpedOnFloor = true;

				stage.AddEffect(new JumpMagicEffect(player));
				Sound.HiJump.Play();
			} else if (player.landing || player.climbingLadder ||
				!player.hasStrawMan && player.hadStrawMan ||
				(player.hitHead || player.canLeftWallkick || player.canRightWallkick) && player.velocity.Y > 0 ||
				(player.isGliding || player.gravityInvert != player.gravityInverted)
			) {
				JumpedOnFloor = false;
			}
			if (JumpedOnFloor) {
				// While the boost lasts, the vertical velocity limit is held at the boosted speed
				// so the jump is not clipped.
				player.minimumVelocity.Y = JUMP_SPEED * (float) Math.Sqrt(2);
			}
		}

		public override bool IsExpired()
		{
			if (JumpCounter <= 0 && !JumpedOnFloor) {
				return true;
			}
			return false;
		}

		public override void EndMagic()
		{
		}
	}
}
