/*
 * Base for player magics held by MagicManager, which calls Run each frame and then IsExpired. Most
 * subclasses call EndMagic from IsExpired, and DeactivateAllMagic calls it directly.
 */
using SharedProject1.entity;
using SharedProject1.stage;
using SharedProject1.entity.mover.player;

namespace SharedProject1.entity.mover.item.magic
{
	abstract class Magic
	{
		protected Player player;
		protected Stage stage;
		public abstract void Run();
		public abstract bool IsExpired();
		public abstract void EndMagic();
		public Magic (Stage stage, Player player)
		{ 
			this.stage = stage;
			this.player = player;
		}

		/// <summary>
		/// Does nothing, so debug text passed here is discarded.
		/// </summary>
		public void AddDebugMessage(string msg) {}
	}
}
