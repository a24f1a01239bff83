/*
 * Glider magic holds a falling player at a fixed glide speed. Each Run glides only when the player
 * is airborne, falling (velocity.Y > 0), off wall-kick spots, not pressing down and not using
 * hook, sword or shuriken. The first such frame starts gliding, and later frames set both speeds.
 * The magic expires on player.endGliding, or once it has been used and the player presses down,
 * lands or uses an item. EndMagic then caps the fall speed at SPEED_Y.
 */
using System;
using SharedProject1.stage;
using SharedProject1.ui;
using SharedProject1.effect.stage;
using SharedProject1.sound;
using SharedProject1.game_parameter;
using SharedProject1.input;
using SharedProject1.entity.mover.player;

namespace SharedProject1.entity.mover.item.magic
{
	sealed class GliderMagic : Magic
	{
		readonly float SPEED_Y, SPEED_X;
		bool lookLeft;
		bool hasBeenUsed;


		public GliderMagic(Stage stage, Player player) : base(stage, player)
		{
			PlayerParameter.Magic.Glider g = GameParameter.Player.magic.glider;
			SPEED_Y = g.speedY;
			SPEED_X = g.speedX;
			// endGliding is cleared so a flag left from an earlier glider does not expire this one
			// immediately.
			player.endGliding = false;
			stage.AddEffect(new AbilityUpEffect(player));
			Sound.DriveMagic.Play();
		}
		
		public override void Run()
		{
			if (Input.CurrentUI is GameUI) {
				((GameUI) Input.CurrentUI).ShouldDrawMagicIcons[2] = true;
			}
			AddDebugMessage("Glider Magic");
			bool canGlide = !player.landing && player.velocity.Y > 0 && !(player.canLeftWallkick || player.canRightWallkick);
			if (canGlide && !IsDownInput() && !UsesItem()) {
				if (player.isGliding) {
					Glide();
				} else {
					StartGliding();
				}
			} else player.isGliding = false;
			if (player.canLeftWallkick || player.canRightWallkick) player.isGliding = false;
		}

		private void Glide()
		{
			// When the player's gravityInvert and gravityInverted flags differ, the stored glide
			// direction flips.
			if (player.gravityInvert != player.gravityInverted) lookLeft = !lookLeft;
			player.velocity.X = lookLeft ? -SPEED_X : SPEED_X;
			player.lookLeft = lookLeft;
			player.velocity.Y = SPEED_Y;
		}

		private void StartGliding()
		{
			// Marks the magic as used, so down input, landing or item use ends it only after
			// gliding has started once.
			hasBeenUsed = true;
			lookLeft = player.lookLeft;
			player.isGliding = true;
			Sound.Glider.Play();
		}

		private bool IsDownInput()
		{
			return player.canMove && Input.GetMovementDirection().Y > 0;
		}


		public override bool IsExpired()
		{
			if (player.endGliding || (hasBeenUsed && (IsDownInput() || player.landing || UsesItem()))) {
				EndMagic();
				return true;
			}
			return false;
		}

		private bool UsesItem() {
			return player.hook != null || player.sword != null || player.shuriken != null;
		}

		public override void EndMagic()
		{
			player.isGliding = false;
			player.endGliding = true;
			if (!player.landing) {
				player.velocity.Y = Math.Min(player.velocity.Y, SPEED_Y);
			}
		}
		
	}
}
