/*
 * Per-frame update hook shared by Updater and UpdaterForDebug.
 */
namespace SharedProject1.core {
	interface IUpdater {
		void Update();
	}
}
