using SharedProject1.stage;

namespace SharedProject1.entity.mover.ai
{
	abstract class AI
	{
		protected readonly Mover mover;
		protected readonly Stage stage;

		private bool running;

		protected static float PlaySpeed => Entity.PlaySpeed;

		public abstract void Update();

		public AI(Mover mover)
		{
			this.mover = mover;
			this.stage = mover.stage;
		}

		/// <summary>
		/// Running starts when StartRunning is true.
		/// </summary>
		protected virtual bool StartRunning()
		{
			return true;
		}

		/// <summary>
		/// Running ends only when StopRunning is true.
		/// </summary>
		protected virtual bool StopRunning()
		{
			return false;
		}

		/// <summary>
		/// Starts and stops are checked on separate frames, so a single call never does both.
		/// </summary>
		public void ManageRunning()
		{
			if (!running) {
				if (StartRunning()) {
					running = true;
				}
			} else if (StopRunning()) {
				running = false;
			}
		}

		public bool IsRunning()
		{
			return running;
		}
	}
}
