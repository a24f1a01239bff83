/*
 * Vector2 form of the float easing: Value rescales t from inMin..inMax to 0..1, shapes it with the
 * EasingDesign and blends start to goal componentwise. InputRange and StartGoal return new copies.
 * Unlike the float version, its constructor has no defaults, so all five arguments are required.
 */
using Microsoft.Xna.Framework;

namespace SharedProject1.util
{
    class EasingVector2 : IEasing<Vector2>
    {
        private readonly EasingDesign easingDesign;
        private readonly float inMin;
        private readonly float inMax;
        private readonly Vector2 start;
        private readonly Vector2 goal;

        public EasingVector2(EasingDesign easingDesign, float inMin, float inMax, Vector2 start, Vector2 goal)
        {
            this.easingDesign = easingDesign;
            this.inMin = inMin;
            this.inMax = inMax;
            this.start = start;
            this.goal = goal;
        }

        public EasingVector2 InputRange(float inMax)
        {
            return this.InputRange(0, inMax);
        }

        public EasingVector2 InputRange(float inMin, float inMax)
        {
            return new EasingVector2(this.easingDesign, inMin, inMax, this.start, this.goal);
        }

        public EasingVector2 StartGoal(Vector2 start, Vector2 goal)
        {
            return new EasingVector2(this.easingDesign, this.inMin, this.inMax, start, goal);
        }

        public bool ReachesGoal(float t)
        {
            return t >= this.inMax;
        }

        public Vector2 Value(float t)
        {
            // Example: a rate of 0.5 from (0, 0) to (10, 20) gives (5, 10). t is not clamped, and
            // inMin must differ from inMax.
            var rate = this.easingDesign.Value((t - this.inMin) / (this.inMax - this.inMin));
            return (1 - rate) * this.start + rate * this.goal;
        }
    }
}
