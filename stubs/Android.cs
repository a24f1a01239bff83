// Stand-in for the Android platform API (Mono.Android) that the game's Android project uses.
// There is no Android here: this holds only the members the code calls. Context.Assets opens
// files from the Assets folder copied beside the program, as Android opens the packaged assets.
using System;
using System.IO;

namespace Android.Content
{
    public class Context
    {
        public Res.AssetManager Assets { get; } = new Res.AssetManager();
    }
}

namespace Android.Content.Res
{
    public class AssetManager
    {
        public Stream Open(string fileName)
        {
            return File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Landscape = 0 }

    public enum LaunchMode { SingleInstance = 3 }

    [Flags]
    public enum ConfigChanges { Keyboard = 0x10, KeyboardHidden = 0x20, Orientation = 0x80, ScreenSize = 0x400 }
}

namespace Android.OS
{
    public class Bundle { }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android.Views
{
    public enum StatusBarVisibility { Visible = 0, Hidden = 1 }

    [Flags]
    public enum SystemUiFlags
    {
        HideNavigation = 0x2, Fullscreen = 0x4, LayoutStable = 0x100, LayoutHideNavigation = 0x200,
        LayoutFullscreen = 0x400, ImmersiveSticky = 0x1000
    }

    public class View
    {
        public StatusBarVisibility SystemUiVisibility { get; set; }
    }

    public class Window
    {
        public View DecorView { get; } = new View();
    }
}

namespace Android.App
{
    using Android.OS;
    using Android.Views;

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public Content.PM.LaunchMode LaunchMode { get; set; }
        public bool AlwaysRetainTaskState { get; set; }
        public Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Content.Context
    {
        public Window Window { get; } = new Window();

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        protected virtual void OnRestart() { }

        /// <summary>
        /// On Android the content view is the game's view, which feeds the touch screen to
        /// TouchPanel. Here the game draws in its own window, and the touch screen stand-in is
        /// joined to the running game instead.
        /// </summary>
        public void SetContentView(View view)
        {
            var game = (Microsoft.Xna.Framework.Game)typeof(Microsoft.Xna.Framework.Game)
                .GetProperty("Instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .GetValue(null);
            game.Components.Add(new TouchScreen(game));
        }

        /// <summary>What the system does when it creates the activity: it calls OnCreate.</summary>
        public void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }
    }
}
