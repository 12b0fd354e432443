/*
 * Shows a crash screen for an exception passed in from outside. The constructor opens a window at
 * half the virtual resolution, records that size in Globals, and asks Email.Send to open a mail
 * draft that holds the exception's message and stack trace. Draw clears to dark blue and prints an
 * apology, the exception message and contact lines in red, each centred horizontally at a fixed y.
 * The sprite batch from Initialize and the font from LoadContent must exist before Draw runs.
 */
using System;
using System.Net.Mail;
using ElysiumSkies.Common.Utils;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace ElysiumSkies.Common
{
    public class ErrorReportGame : Game
    {
        GraphicsDeviceManager _graphics;
        SpriteBatch _spriteBatch;
        SpriteFont _font;
        Exception _exception = null;

        public ErrorReportGame(Exception exception)
        {
            _exception = exception;
            _graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            _graphics.PreferredBackBufferWidth = Globals.VirtualWidth / 2;
            _graphics.PreferredBackBufferHeight = Globals.VirtualHeight / 2;
            IsMouseVisible = true;
            _graphics.ApplyChanges();

            Globals.ResolutionWidth = _graphics.PreferredBackBufferWidth;
            Globals.ResolutionHeight = _graphics.PreferredBackBufferHeight;

            // The body opens with an empty steps-to-recreate section, followed by the local time
            // in short general format, the message and the stack trace. The exception is
            // dereferenced here, so a null argument throws inside the constructor.
            Email.Send(
                "bugs@gamestudio.example", 
                "Elysium Skies Error Report", 
                $"Steps to recreate: \r\n\r\n\r\n Error Report: {DateTime.Now:g} \r\n {exception.Message} \r\n {exception.StackTrace}");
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
            GraphicsDevice.Clear(Color.DarkSlateBlue);
            _spriteBatch.Begin();
            // Rows sit at fixed pixel y values rather than values derived from the font height.
            // They are 32 or 64 pixels apart, with a wider gap after the error message line.
            DrawStringCentered("We apologize but we have encountered an error.", 32.0f, Color.Red);
            DrawStringCentered("Error: " + _exception.Message, 64.0f, Color.Red);
			DrawStringCentered("Please report all errors to", 192.0f, Color.Red);
			DrawStringCentered("Sam Rivers", 256.0f, Color.Red);
			DrawStringCentered("on Twitter @samrivers_dev", 320.0f, Color.Red);
			DrawStringCentered("or email:", 384.0f, Color.Red);
			DrawStringCentered("bugs@gamestudio.example", 448.0f, Color.Red);
            _spriteBatch.End();
            base.Draw(gameTime);
        }

        private void DrawStringCentered(string input, float y, Color color)
        {
            var size = _font.MeasureString(input);
            // Uses half the resolution width minus half the measured string width, so a 300 pixel
            // string in a 640 pixel window starts at x 170.
            var x = (Globals.ResolutionWidth)/2 - (size.X/2);
            var postion = new Vector2(x, y);
            _spriteBatch.DrawString(_font, input, postion, color);
        }
    }
}
