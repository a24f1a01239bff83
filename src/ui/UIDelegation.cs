/*
 * Parameterless callback types for a press, its beginning and its end.
 */
namespace SharedProject1.ui {
	delegate void OnPressHandler ();

	delegate void PressBeginHandler ();

	delegate void PressEndHandler ();
}
