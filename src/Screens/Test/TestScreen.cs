/*
 * A debug screen that loads the shared `Database` using a graphics device and content manager
 * passed in as screen parameters, then shows one green gem slider over a dimmed, tiled stone
 * background. `OnOpen` must run before `Update` or `Draw`, because `_slider` is created there and
 * the font and texture properties read from the loaded `Database`. Each `Update` passes input to
 * every control and then nudges the slider with the A and D keys. `Draw` renders into the screen's
 * render target inside one immediate-mode sprite batch, background first and controls on top, and
 * then hands the result to `Flush`.
 */
using System.Collections.Generic;
using System.Linq;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Screen = ElysiumSkies.Common.Screens.Screen;

namespace ElysiumSkies.Common.Screens.Test
{
    public class TestScreen : Screen
    {
        #region Variables
        private GraphicsDevice _graphicsDevice;
        private ContentManager _content;

        private Enemy _enemy;

        private readonly List<UserInterfaceControl> _controls = new List<UserInterfaceControl>();
        private GemSlider _slider;
        #endregion Variables

        #region Properties
        public override string Name => ElysiumSkies.Screens.ScreenNames.Test;
        private SpriteFont _font => Database.Fonts[FontNames.LuminariMedium];
        private SpriteFont _fontSmall => Database.Fonts[FontNames.UserInterfaceFontSmall];
        private Texture2D _stoneTile => Database.Textures[TextureNames.StoneTile];
        #endregion Properties

        #region Methods
        public override void OnOpen()
        {
            // Parameters are positional: index 0 must be the `GraphicsDevice` and index 1 the
            // `ContentManager`, otherwise these casts throw `InvalidCastException`.
            _graphicsDevice = (GraphicsDevice)Parameters[0];
            _content = (ContentManager)Parameters[1];

            // `_font`, `_fontSmall` and `_stoneTile` look up `Database` on every access, so this
            // loading has to finish before the first `Draw`.
            Database.Initialize();
            Database.LoadContent(_graphicsDevice, _content);
            Database.LoadGradientFonts(_graphicsDevice);

            // The slider is added to _controls, so Update and DrawUserInterface handle it; the A/D
            // keys below also move it.
            _slider = new GemSlider(GemProgressColor.Green, new Vector2(128, 128), 458);
            _controls.Add(_slider);
        }

        public override void Update(GameTime gameTime)
        {
            foreach (var control in _controls)
            {
                control.Update(gameTime, Input);
            }

            // Held keys change the value once per `Update` call, so the speed follows the update
            // rate: at 60 updates per second, holding D adds 60. Holding A and D together leaves
            // the value unchanged.
            if (Input.Keyboard.IsKeyHeld(Microsoft.Xna.Framework.Input.Keys.A))
            {
                _slider.Value--;
            }
            if (Input.Keyboard.IsKeyHeld(Microsoft.Xna.Framework.Input.Keys.D))
            {
                _slider.Value++;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.SetRenderTarget(RenderTarget);
            GraphicsDevice.Clear(Color.Black);

            // Immediate sort mode draws in call order, so the background tiles end up beneath the
            // controls.
            SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);

            DrawBackground();
            DrawUserInterface(gameTime, 0);

            SpriteBatch.End();

            Flush(gameTime);
        }

        private void DrawBackground()
        {
            var color = Color.White.WithOpacity(0.25f);

            // Tiles are laid from the origin in steps of the tile size, so the last row and column
            // can overhang the edge. For example, a width of 1000 with 64-pixel tiles places
            // columns 0 through 960, and the last one reaches 1024.
            for(var y = 0; y < Height; y += _stoneTile.Height)
            {
                for(var x = 0; x < Width; x += _stoneTile.Width)
                {
                    var position = new Vector2(x, y);
                    SpriteBatch.Draw(_stoneTile, position, color);
                }
            }
        }

        private void DrawUserInterface(GameTime gameTime, int zIndex)
        {
            // Only controls whose `ZIndex` equals the argument are drawn. `Draw` passes 0, so a
            // control with any other `ZIndex` is updated but never drawn here.
            var componentsToDraw = _controls.Where(x => x.ZIndex == zIndex);

            foreach (var control in componentsToDraw)
            {
                control.Draw(gameTime, SpriteBatch);
            }
        }
        #endregion Methods
    }
}
