using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using ElysiumSkies.Common.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;

namespace ElysiumSkies.Tests
{
    /// <summary>
    /// Runs the real game frame by frame on a window (under Xvfb), with its files in a fresh
    /// folder, as the activity starts it on a device.
    /// </summary>
    public sealed class GameDriver : IDisposable
    {
        /// <summary>
        /// MonoGame's queue of work that other threads hand to the game's thread (the loading
        /// screen loads content on its own thread); Run pumps it each frame, RunOneFrame does not.
        /// </summary>
        private static readonly MethodInfo _runQueuedWork = typeof(Game).Assembly
            .GetType("Microsoft.Xna.Framework.Threading")
            .GetMethod("Run", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);

        public ElysiumSkiesGame Game { get; }

        public string Storage { get; }

        public Screen ActiveScreen => Game.ScreenManager?.ActiveScreen;

        public GameDriver()
        {
            Android.Media.VideoContent.Register();
            Storage = Path.Combine(Path.GetTempPath(), "ElysiumSkiesTests", Guid.NewGuid().ToString("N"));
            Common.IO.File.AppStorageDir = Storage;
            // The activity, and what its OnCreate sets up before it runs the game.
            new Activity();
            typeof(Activity).GetProperty(nameof(Activity.VideoView)).SetValue(null, new Android.Widget.VideoView());
            Globals.CurrentMap = null;
            Globals.Player = null;
            Game = new ElysiumSkiesGame();
        }

        /// <summary>
        /// Runs frames until the condition holds; fails after the given number of seconds.
        /// </summary>
        public void RunUntil(Func<bool> condition, int seconds = 300)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > seconds)
                {
                    throw new TimeoutException($"Still on {ActiveScreen?.Name} after {seconds} s ({Globals.LoadMessage} {Globals.LoadCount}/{Globals.LoadTotal})");
                }
                Game.RunOneFrame();
                _runQueuedWork.Invoke(null, null);
            }
        }

        public void RunUntilScreen(string name, int seconds = 300)
        {
            RunUntil(() => ActiveScreen?.Name == name, seconds);
        }

        /// <summary>
        /// The media player is one for the whole process: the songs of this game go with it, and
        /// so do the audio manager's handlers of its state, which would play them in the next.
        /// </summary>
        public void Dispose()
        {
            typeof(MediaPlayer).GetField(nameof(MediaPlayer.MediaStateChanged), BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            MediaPlayer.Stop();
            Game.Dispose();
        }
    }
}
