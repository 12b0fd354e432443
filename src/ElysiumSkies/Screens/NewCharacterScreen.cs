/*
 * Lets the player type a hero name on an on-screen keyboard, echoed into a text box under a
 * "Hero's Name" banner. The controls live in _controls: all are updated each frame, but only those
 * at the requested z-index are drawn. After the updates, Update copies the keyboard's value into
 * the text box and then into _playerName. The keyboard's OK handler stores that name in
 * Globals.PlayerName and opens gender selection; an invalid entry shakes the screen.
 */
using System.Collections.Generic;
using System.Linq;
using ElysiumSkies.Common;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Screens;
using ElysiumSkies.Common.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Screens
{
    public class NewCharacterScreen : Screen
    {
        private string _playerName = string.Empty;
        private GemKeyboard _keyboard;
        private GemTextBox _textBox;
        private List<UserInterfaceControl> _controls = new List<UserInterfaceControl>();

        public override string Name => ScreenNames.NewCharacter;
        private SpriteFont _font => Database.Fonts[FontNames.LuminariMedium];
        private SpriteFont _fontSmall => Database.Fonts[FontNames.UserInterfaceFontSmall];
        private Texture2D _stoneTile => Database.Textures[TextureNames.StoneTile];

        public override void OnOpen()
        {
            // Clearing the list stops controls from piling up if the screen is opened again. The
            // name is reset to "Kai", which also seeds the keyboard's starting value.
            _controls.Clear();
            _playerName = "Kai";
            _keyboard = new GemKeyboard(new Vector2(32, 439))
            {
                Value = _playerName,
                OnOkClick = (btn) =>
                {
                    Globals.PlayerName = _playerName;
                    ScreenManager.ChangeScreen(ScreenNames.SelectGender);
                },
                OnInvalid = Shake
            };
            _controls.Add(_keyboard);

            // A disabled red gem button serves as the banner backdrop. The heading text itself is
            // drawn separately in Draw.
            var gemButton = new GemButton(GemButtonColor.Red, GemButtonType.Large, string.Empty)
            {
                Position = new Vector2(64, 64),
                Size = new Vector2(428, 64),
                IsEnabled = false
            };
            _controls.Add(gemButton);

            _textBox = new GemTextBox()
            {
                Position = new Vector2(64, 224),
                Size = new Vector2(640, 140),
            };
            _controls.Add(_textBox);
        }

        public override void Update(GameTime gameTime)
        {
            foreach (var control in _controls)
            {
                control.Update(gameTime, Input);
            }

            // The keyboard is the source of the name. This copy runs after the controls update, so
            // a name stored by OnOkClick during this frame's update is the one copied on the
            // previous frame.
            _textBox.Text = _keyboard.Value;
            _playerName = _textBox.Text;
        }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.SetRenderTarget(RenderTarget);
            GraphicsDevice.Clear(Color.Black);

            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            DrawBackground();
            // Only controls whose ZIndex is 0 are drawn. A control with any other ZIndex is still
            // updated but never drawn.
            DrawUserInterface(gameTime, 0);
            // The 75%-black shadow, offset by 2 pixels, is drawn before the white heading so the
            // heading sits on top.
            SpriteBatch.DrawStringCentered(_font, "Hero's Name", new Vector2(2, 72 + 2), Color.Black.WithOpacity(0.75f));
            SpriteBatch.DrawStringCentered(_font, "Hero's Name", new Vector2(0, 72), Color.White);

            SpriteBatch.End();

            Flush(gameTime);
        }

        private void DrawBackground()
        {
            var color = Color.White.WithOpacity(0.25f);

            // This tiles the stone texture at 25% opacity over the black clear, exactly as on the
            // continue screen. Edge tiles may overhang Width and Height.
            for (var j = 0; j < Height; j += _stoneTile.Height)
            {
                for (var i = 0; i < Width; i += _stoneTile.Width)
                {
                    SpriteBatch.Draw(_stoneTile, new Vector2(i, j), color);
                }
            }
        }

        private void DrawUserInterface(GameTime gameTime, int zIndex)
        {
            var controls = _controls.Where(x => x.ZIndex == zIndex);

            foreach (var control in controls)
            {
                control.Draw(gameTime, SpriteBatch);
            }
        }
    }
}
