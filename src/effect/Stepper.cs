/*
 * A per-frame task; returning true removes it from Updater's list.
 */
namespace SharedProject1.effect
{
	public interface Stepper {
		bool step();
	}
}
