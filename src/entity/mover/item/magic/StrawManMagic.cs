/*
 * Straw-man magic sets player.hasStrawMan. Once other code clears it, Run launches the player at
 * jump speed, drops a StrawMan decoy and keeps the player invincible. After 3 units of PlaySpeed,
 * the magic expires and invincibility ends.
 */
using SharedProject1.entity.mover.item;
using SharedProject1.entity.mover.player;
using SharedProject1.entity.mover.ai;
using SharedProject1.effect.stage;
using SharedProject1.graphics;
using SharedProject1.sound;
using SharedProject1.stage;
using SharedProject1.game_parameter;
using SharedProject1.input;
using SharedProject1.entity;
using SharedProject1.ui;

namespace SharedProject1.entity.mover.item.magic
{
	sealed class StrawManMagic : Magic
	{
		private float lostStrawManFrame = 0;
		readonly float JUMP_SPEED = GameParameter.Player.jumpSpeed;

		public StrawManMagic(Stage stage, Player player) : base(stage, player)
		{
			player.hasStrawMan = true;
			stage.AddEffect(new AbilityUpEffect(player));
			Sound.DriveMagic.Play();
		}
		
		public override void Run()
		{
			if (Input.CurrentUI is GameUI) {
				((GameUI) Input.CurrentUI).ShouldDrawMagicIcons[1] = true;
			}
			AddDebugMessage("Straw Man Magic");
			if (!player.hasStrawMan) {
				// A zero count means this is the first frame after the loss, so the launch and the
				// decoy happen only once.
				if (lostStrawManFrame == 0) {
					player.velocity.Y = JUMP_SPEED;
					player.AddEntity(new StrawMan(player, stage));
				}
				lostStrawManFrame += Entity.PlaySpeed;
				player.IsInvinsible = true;
			}
		}

		public override bool IsExpired()
		{
			// At PlaySpeed 1 the magic expires after the third Run following the loss.
			if (lostStrawManFrame >= 3) {
				EndMagic();
				return true;
			}
			return false;
		}

		public override void EndMagic()
		{
			player.IsInvinsible = false;
		}

		/// <summary>
		/// Decoy that falls under AIMoveWithGravity and expires once it drops below the stage's
		/// bottom edge plus one chip.
		/// </summary>
		public class StrawMan : Mover
		{
			public StrawMan(Player player, Stage stage) : base(stage)
			{
				sprite = Art.StrawMan;
				position = player.position;
				if (player.lookLeft) {
					// It drifts opposite to the player's facing and starts moving upward.
					velocity = new Microsoft.Xna.Framework.Vector2(0.5f, -1f);
				} else {
					velocity = new Microsoft.Xna.Framework.Vector2(-0.5f, -1f);
				}
				AddAI(new AIMoveWithGravity(this));
			}

			public override void Update()
			{
				base.Update();
				if (position.Y > (stage.Height + 1) * stage.chipSize) isExpired = true;
				UpdatePosition();
			}
		}
	}
}
