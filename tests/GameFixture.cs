using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using NinjasRevenge2_android;
using SharedProject1;
using Xunit;

// MonoGame holds one game per process: games are built one after another, never side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new game for one test, built as Activity1.OnCreate builds it (Game1 on the activity, then
/// its content view set) and stepped with RunOneFrame instead of the blocking Run.
/// </summary>
public sealed class GameFixture : IDisposable
{
    public Game1 Game { get; }
    public Activity1 Activity { get; } = new Activity1();

    // The list that MonoGame's SDL platform fills from key events; Keyboard.GetState reads it.
    internal static List<Keys> keys => (List<Keys>)typeof(Keyboard)
        .GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

    public GameFixture()
    {
        Game = new Game1(Activity);
        Activity.SetContentView(null);
        Game.RunOneFrame();
    }

    public void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
            Game.RunOneFrame();
    }

    /// <summary>Holds the key for the given frames, then lets it go for one.</summary>
    public void Press(Keys key, int frames = 1)
    {
        keys.Add(key);
        Step(frames);
        keys.Remove(key);
        Step();
    }

    public void Dispose()
    {
        keys.Clear();
        Game.Dispose();
    }
}
