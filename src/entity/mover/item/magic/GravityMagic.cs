/*
 * Gravity magic is instant. The constructor inverts the player's gravity, and IsExpired returns
 * true, so MagicManager drops it after its first Update.
 */
using SharedProject1.stage;
using SharedProject1.sound;
using SharedProject1.entity.mover.player;

namespace SharedProject1.entity.mover.item.magic
{
	sealed class GravityMagic : Magic
	{
		public GravityMagic(Stage stage, Player player) : base(stage, player)
		{
			player.InvertGravity();
		}
		
		public override void Run()
		{
		}

		public override bool IsExpired()
		{
			EndMagic();
			return true;
		}

		public override void EndMagic()
		{
		}
	}
}
