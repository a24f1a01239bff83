/*
 * Android launch activity that builds the game, puts the view the game registers as a service on
 * screen, starts the game loop and hides the status and navigation bars. The bars are hidden again
 * in OnRestart. Because the listed configuration changes are declared as handled here, Android
 * keeps this activity on rotation or a keyboard change instead of recreating it, so the game is
 * not rebuilt.
 */
using Android.App;
using Android.OS;
using Android.Content.PM;
using Microsoft.Xna.Framework;
using Android.Views;
using SharedProject1;

namespace NinjasRevenge2_android
{
	[Activity (
		Label = "NinjaFlicker",
		MainLauncher = true,
		Icon = "@drawable/icon",
		Theme = "@style/Theme.Splash",
		ScreenOrientation = ScreenOrientation.Landscape,
		LaunchMode = LaunchMode.SingleInstance,
		AlwaysRetainTaskState = true,
		ConfigurationChanges =
	(ConfigChanges.Orientation |
		ConfigChanges.Keyboard |
		ConfigChanges.KeyboardHidden |
		ConfigChanges.ScreenSize)
	)]
	public class Activity1 : Microsoft.Xna.Framework.AndroidGameActivity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			Game1 g = new Game1 (this);
			// The cast relies on Game1 having registered a View service while it was constructed.
			var view = (View)g.Services.GetService (typeof(View));
			SetContentView (view);
			g.Run ();

			HideSystemUI ();
		}

		protected override void OnRestart ()
		{
			base.OnRestart ();

			HideSystemUI ();
		}

		public void HideSystemUI()
		{
			View decorView = Window.DecorView;

			// Starting from the current flags keeps whatever is already set; each OR below only
			// adds one.
			int uiOptions = (int)decorView.SystemUiVisibility;

			uiOptions |= (int)SystemUiFlags.LayoutStable;
			uiOptions |= (int)SystemUiFlags.LayoutFullscreen;
			uiOptions |= (int)SystemUiFlags.LayoutHideNavigation;
			uiOptions |= (int)SystemUiFlags.Fullscreen;
			uiOptions |= (int)SystemUiFlags.HideNavigation;
			// ImmersiveSticky lets a swipe show the bars briefly, after which they hide again by
			// themselves.
			uiOptions |= (int)SystemUiFlags.ImmersiveSticky;

			decorView.SystemUiVisibility = (StatusBarVisibility)uiOptions;
		}
	}
}
