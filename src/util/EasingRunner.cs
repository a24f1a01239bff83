/*
 * Drives an easing with an integer step count starting at 0; Update adds 1 until ReachesGoal
 * holds, so with inMax 60 the count stops at 60 and Value stays at the end value.
 */
namespace SharedProject1.util
{
	class EasingRunner<T>
	{
		private readonly IEasing<T> easing;
		private int count;

		public EasingRunner(IEasing<T> easing)
		{
			this.easing = easing;
		}

		public void Update()
		{
			if (!this.ReachesGoal())
			{
				this.count++;
			}
		}

		public T Value()
		{
			return this.easing.Value(this.count);
		}

		public bool ReachesGoal()
		{
			return this.easing.ReachesGoal(this.count);
		}
	}
}
