/*
 * Immutable float easing. Value rescales t from inMin..inMax to 0..1, shapes it with the
 * EasingDesign and blends from start to goal by the result, so a rate of 0.25 from 10 to 20 gives
 * 12.5. InputRange and StartGoal return new copies instead of changing this one, and ReachesGoal
 * reports whether t is at or past inMax.
 */
namespace SharedProject1.util
{
	class Easing : IEasing<float>
    {
		private readonly EasingDesign easingDesign;
		private readonly float inMin;
		private readonly float inMax;
		private readonly float start;
		private readonly float goal;

		public Easing(EasingDesign easingDesign, float inMin = 0f, float inMax = 1f, float start = 0f, float goal = 1f)
		{
			this.easingDesign = easingDesign;
			this.inMin = inMin;
			this.inMax = inMax;
			this.start = start;
			this.goal = goal;
		}

		public Easing InputRange(float inMax)
		{
			return this.InputRange(0, inMax);
		}

		public Easing InputRange(float inMin, float inMax)
		{
			return new Easing(this.easingDesign, inMin, inMax, this.start, this.goal);
		}

		public Easing StartGoal(float start, float goal)
		{
			return new Easing(this.easingDesign, this.inMin, this.inMax, start, goal);
		}

		public bool ReachesGoal(float t)
		{
			return t >= this.inMax;
		}

		public float Value(float t)
		{
			// t is not clamped, and inMin must differ from inMax.
			var rate = this.easingDesign.Value((t - this.inMin) / (this.inMax - this.inMin));
			return (1 - rate) * this.start + rate * this.goal;
		}
    }
}
