/*
 * Starts the game and runs its screens. The constructor sizes the back buffer to the device
 * display and copies that size into Globals. LoadContent finds every concrete Screen subclass by
 * reflection, registers it with ScreenManager, and opens the first screen. After that, each Update
 * and Draw is passed on to ScreenManager.
 */
using System;
using System.Linq;
using Android.Content.Res;
using ElysiumSkies.Common.Screens;
using ElysiumSkies.Screens;
using Microsoft.Xna.Framework;

namespace ElysiumSkies
{
    /// <summary>
    /// The game: a back buffer the size of the display, every screen registered under its name,
    /// and the loading screen first.
    /// </summary>
    public class ElysiumSkiesGame : Game
    {
        /// <summary>
        /// Set by the constructor, so it always refers to the most recently constructed game.
        /// </summary>
        public static ElysiumSkiesGame Instance { get; private set; }

        public GraphicsDeviceManager Graphics { get; }

        public ScreenManager ScreenManager { get; private set; }

        private readonly string _firstScreen;

        public ElysiumSkiesGame(string firstScreen = ScreenNames.LoadingScreen)
        {
            Instance = this;
            _firstScreen = firstScreen;
            Graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // The back buffer is given the display's size in pixels. The same numbers go into
            // Globals, which ScreenManager uses to scale the virtual screen.
            var metrics = Resources.System.DisplayMetrics;
            Graphics.PreferredBackBufferWidth = metrics.WidthPixels;
            Graphics.PreferredBackBufferHeight = metrics.HeightPixels;
            Globals.ResolutionWidth = metrics.WidthPixels;
            Globals.ResolutionHeight = metrics.HeightPixels;
        }

        protected override void LoadContent()
        {
            // ScreenManager is created here rather than in the constructor because it needs
            // GraphicsDevice, which MonoGame only provides by the time LoadContent runs.
            ScreenManager = new ScreenManager(GraphicsDevice);
            // Only types in the assembly that declares Screen are searched. IsSubclassOf also
            // matches indirect subclasses, and abstract ones are skipped because they can't be
            // instantiated.
            foreach (var type in typeof(Screen).Assembly.GetTypes().Where(x => x.IsSubclassOf(typeof(Screen)) && !x.IsAbstract))
            {
                ScreenManager.LoadScreen(type);
            }
            ScreenManager.OpenScreen(_firstScreen, GraphicsDevice, Content);
        }

        protected override void Update(GameTime gameTime)
        {
            // Game components are updated before the screens. In Draw the order is reversed: the
            // screens are drawn first, then base.Draw draws the components over them.
            base.Update(gameTime);
            ScreenManager.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            ScreenManager.Draw(gameTime);
            base.Draw(gameTime);
        }
    }
}
