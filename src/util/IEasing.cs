/*
 * Easing giving a value of type T at time t, and whether t reaches the goal.
 */
using Microsoft.Xna.Framework;

namespace SharedProject1.util {
	interface IEasing<T> {
		T Value(float t);
		bool ReachesGoal(float t);
	}
}
