using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace ElysiumSkies.Common
{
    public class DebugGame : Game
    {
        GraphicsDeviceManager _graphics;
        SpriteBatch _spriteBatch;
        SpriteFont _font;

        int _lineCount;
        private readonly Vector2 _lineSpacing = new Vector2(0, 32);

        public DebugGame()
        {
            _graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // Each axis is half the virtual size. ApplyChanges below commits the size before the
            // values are copied into Globals, where DrawStringCentered reads the width.
            _graphics.PreferredBackBufferWidth = Globals.VirtualWidth / 2;
            _graphics.PreferredBackBufferHeight = Globals.VirtualHeight / 2;
            IsMouseVisible = true;
            _graphics.ApplyChanges();

            Globals.ResolutionWidth = _graphics.PreferredBackBufferWidth;
            Globals.ResolutionHeight = _graphics.PreferredBackBufferHeight;

        }

        protected override void Initialize()
        {
            _spriteBatch = new SpriteBatch(GraphicsDevice);
            base.Initialize();
        }

        protected override void LoadContent()
        {
            try
            {
                // A failed font load is written to the console and then rethrown, so the game does
                // not keep running without a font.
                _font = Content.Load<SpriteFont>("ErrorFont");
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }

        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            // The counter is reset every frame; without this the lines would drift further down
            // each frame. Each DrawString call uses the current count and then increments it, so
            // the first line is at y 0 and the second at y 32.
            _lineCount = 0;

            GraphicsDevice.Clear(Color.Black);
            _spriteBatch.Begin();
            DrawString(string.Format("Position: {0}", Globals.Player.Position));
            DrawString(string.Format("Danger: {0}", Globals.DangerCounter));
            _spriteBatch.End();

            base.Draw(gameTime);
        }

        private void DrawString(string input, Color color)
        {
            var location = Vector2.Zero + (_lineCount++ * _lineSpacing);
            _spriteBatch.DrawString(_font, input, location, color);
        }

        private void DrawString(string input)
        {
            DrawString(input, Color.White);
        }

        private void DrawStringCentered(string input, float y, Color color)
        {
            var size = _font.MeasureString(input);
            // Centres the string horizontally. With a resolution width of 640 and a string 200
            // pixels wide, x is 320 - 100 = 220.
            var x = (Globals.ResolutionWidth) / 2 - (size.X/2);
            var postion = new Vector2(x, y);
            _spriteBatch.DrawString(_font, input, postion, color);
        }
    }
}
