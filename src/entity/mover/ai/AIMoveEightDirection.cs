/*
 * Moves a mover in a fixed line: each Update overwrites its velocity with the constructor's
 * direction times speed, e.g. (0.6, 0.8) at speed 5 gives (3, 4).
 */
using Microsoft.Xna.Framework;

namespace SharedProject1.entity.mover.ai
{
	class AIMoveEightDirection : AI
	{
		readonly float speed;
		Vector2 dir;

		public AIMoveEightDirection(Mover mover, float speed, Vector2 direction)
			: base(mover)
		{
			this.speed = speed;
		    dir = direction;
		}

	    public override void Update()
	    {
	        mover.velocity.X = speed*dir.X;
	        mover.velocity.Y = speed*dir.Y;
	    }
	}
}
