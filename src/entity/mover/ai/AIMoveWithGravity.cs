/*
 * Applies constant gravity: each Update adds gravity to the mover's Y acceleration and caps Y
 * velocity at TERMINAL_SPEED above landVelocity.Y.
 */
namespace SharedProject1.entity.mover.ai
{
    class AIMoveWithGravity : AI
	{
        public static readonly float GRAVITY = 0.08f;
		const float TERMINAL_SPEED = 3f;

		public float gravity;

		public AIMoveWithGravity(Mover mover)
			: base(mover)
		{
			gravity = GRAVITY;
		}

	    public override void Update()
	    {
	        mover.acceleration.Y += gravity;
	        mover.maximumVelocity.Y = TERMINAL_SPEED + mover.landVelocity.Y;
	    }
	}
}
