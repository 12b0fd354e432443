/*
 * Base class for game screens: subclasses supply Update and Draw, and Flush composites the
 * screen's render targets onto the back buffer. GraphicsDevice, SpriteBatch, RenderTarget,
 * UserInterfaceRenderTarget and LightMap must be assigned before Flush, which uses them without
 * checks. Shake and Rumble only set timer state that DrawMain advances and applies, so the jitter
 * progresses only while Flush runs.
 */
using System;
using System.Collections.Generic;
using Android.Content.Res;
using Android.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Input;
using ElysiumSkies.Common.Lights;

namespace ElysiumSkies.Common.Screens
{
    public abstract class Screen
    {
        public abstract string Name { get; }

        public GraphicsDevice GraphicsDevice { get; set; }
        public SpriteBatch SpriteBatch { get; set; }
        public InputManager Input { get; set; }
        public ScreenManager ScreenManager { get; set; }
        public Object[] Parameters { get; set; }
        /// <summary>
        /// Logical canvas size from Globals; Metrics gives the physical pixel size instead.
        /// </summary>
        public int Width { get { return Globals.VirtualWidth; } }
        public int Height { get { return Globals.VirtualHeight; } }

        public RenderTarget2D RenderTarget { get; set; }
        public RenderTarget2D LightsRenderTarget { get; set; }
        public RenderTarget2D UserInterfaceRenderTarget { get; set; }
        public LightMap LightMap { get; set; }
        public ShadowMap ShadowMap { get; set; }

        public DisplayMetrics Metrics
        {
            get { return Resources.System.DisplayMetrics; }
        }

        private double _shakeLength;
        private bool _isShaking;
        private double _shakingElapsed;
        protected double _delay = -1;
        protected double _delayElapsed;
        protected Action _onDelayComplete;

        protected Screen()
        {
            // Empty array so Parameters starts non-null.
            Parameters = new Object[0];
        }

        public virtual void OnOpen()
        {
        }

        public virtual void OnClose()
        {
        }

        public abstract void Update(GameTime gameTime);
        public abstract void Draw(GameTime gameTime);

        public void Flush(GameTime gameTime)
        {
            // Null targets the back buffer; the scene is drawn before the UI so the UI lands on
            // top.
            GraphicsDevice.SetRenderTarget(null);
            GraphicsDevice.Clear(Color.Transparent);

            DrawMain(gameTime);
            DrawUserInterface(gameTime);
        }

        private void DrawMain(GameTime gameTime)
        {
            var x = 0;

            if (_isShaking)
            {
                _shakingElapsed += gameTime.ElapsedGameTime.TotalMilliseconds;

                if (_shakingElapsed > _shakeLength) _isShaking = false;

                // Offset is sin(elapsed ms) × 5, truncated, so it stays within ±5 pixels; e.g. at
                // 100 ms sin(100) ≈ -0.51 gives x = -2. The frame that ends the shake still gets
                // an offset.
                x = (int)(System.Math.Sin(_shakingElapsed) * 5);
            }

            // Immediate sort sends each SpriteBatch draw as it is issued instead of batching them
            // at End.
            SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, null, null, null, null);

            LightMap.Draw(gameTime);

            SpriteBatch.Draw(RenderTarget, new Rectangle(x, 0, Globals.ResolutionWidth, Globals.ResolutionHeight), Color.White);

            SpriteBatch.End();
        }

        private void DrawUserInterface(GameTime gameTime)
        {
            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null, null);
            // The UI is stretched to the device's physical pixels from Metrics, while the scene
            // above uses Globals' resolution.
            SpriteBatch.Draw(UserInterfaceRenderTarget, new Rectangle(0, 0, Metrics.WidthPixels, Metrics.HeightPixels), Color.White);
            SpriteBatch.End();
        }

        public void Shake()
        {
            // Shake (100 ms) and Rumble (5000 ms) both restart elapsed time, overriding any shake
            // in progress.
            _isShaking = true;
            _shakingElapsed = 0;
            _shakeLength = 100;
        }

        public void Rumble()
        {
            _isShaking = true;
            _shakingElapsed = 0;
            _shakeLength = 5000;
        }

        public void Delay(int ms)
        {
            _delay = ms;
            _delayElapsed = 0;
            // The no-op callback keeps _onDelayComplete non-null after either overload; each call
            // restarts the delay.
            _onDelayComplete = () => { return; };
        }

        public void Delay(int ms, Action onDelayComplete)
        {
            _delay = ms;
            _delayElapsed = 0;
            _onDelayComplete = onDelayComplete;
        }

        public virtual void ShowDialog(List<string> forcedDialog)
        {
        }

        public Color GetTimeOfDayColor()
        {
            switch (Globals.Time.TimeOfDay)
            {
                case Time.TimeOfDay.Midnight: return Color.Indigo;
                case Time.TimeOfDay.Night: return Color.DarkViolet;
                case Time.TimeOfDay.Dawn: return Color.PaleVioletRed;
                // Day and Noon go through WithOpacity at 0.5; unmatched values fall back to white.
                case Time.TimeOfDay.Day: return Color.Gold.WithOpacity(0.5f);
                case Time.TimeOfDay.Noon: return Color.White.WithOpacity(0.5f);
                case Time.TimeOfDay.Afternoon: return Color.LightSalmon;
                case Time.TimeOfDay.Dusk: return Color.LightCoral;
                case Time.TimeOfDay.Evening: return Color.SlateBlue;
                default: return Color.White;
            }
        }
    }
}
