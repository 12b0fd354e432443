/*
 * Shows a centered message box with one line of text and two icon buttons, all set up through the
 * screen's Parameters array. The slots are: [0] message, [1] cancel icon, [2] ok icon, [3] cancel
 * callback, [4] ok callback, and [5] an optional argument passed to whichever callback fires.
 * OnOpen reads the first three slots if they are present and places the buttons. The callbacks are
 * fetched from Parameters only when a button is clicked. Draw does not clear the render target
 * before drawing the box.
 */
using System;
using ElysiumSkies.Common;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Screens;
using ElysiumSkies.Common.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Screens
{
    public class MessageScreen : Screen
    {
        private Rectangle _msgBoxBounds;
        private IconButton _okButton;
        private IconButton _cancelButton;
        private IconNames _cancelIcon;
        private IconNames _okIcon;

        public override string Name => ScreenNames.MessageScreen;
        private SpriteFont _font => Database.Fonts[FontNames.UserInterfaceFontSmall];
        private Texture2D _messageBoxTexture => Database.Textures[TextureNames.MessageBox];
        public string Message { get; set; }

        public override void OnOpen()
        {
            // Each of the first three parameters is optional. A missing message leaves Message as
            // it was, and a missing icon leaves that enum field at its default.
            if (Parameters.Length > 0)
            {
                Message = Convert.ToString(Parameters[0]);
            }

            if (Parameters.Length > 1)
            {
                // The value is unboxed straight to IconNames, so Parameters[1] has to hold that
                // enum's value.
                _cancelIcon = (IconNames)Parameters[1];
            }

            if (Parameters.Length > 2)
            {
                _okIcon = (IconNames)Parameters[2];
            }

            var x = Width / 2 - _messageBoxTexture.Width / 2;
            var y = Height / 2 - _messageBoxTexture.Height / 2;
            _msgBoxBounds = new Rectangle(x, y, _messageBoxTexture.Width, _messageBoxTexture.Height).AdjustForScreen();

            var texture = Database.Textures[TextureNames.BattleButtonUp];
            var shadowTexture = Database.Textures[TextureNames.BattleButtonDown];
            var left = x;
            // The cancel button sits 32 pixels inside the box's left edge; the ok button mirrors
            // it on the right.
            x = left + 32;
            // The buttons straddle the box's bottom edge: their top is half a button height above
            // it. With a box top of 300, box height 400 and button height 100, y = 300 + 400 - 50
            // = 650.
            y = y + _messageBoxTexture.Height - texture.Height / 2;
            var position = new Vector2(x, y);

            _cancelButton = new IconButton(texture, shadowTexture, _cancelIcon, _font, position, false)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                OnClick = (button) =>
                {
                    // The callback is looked up at click time, so Parameters must hold an
                    // Action<object> at index 3 by then. With four or fewer parameters this
                    // indexing throws.
                    var callback = (Action<object>)Parameters[3];
                    object parameter = null;

                    // Both buttons share the optional Parameters[5]. Null is passed when it is
                    // absent.
                    if (Parameters.Length > 5)
                    {
                        parameter = Parameters[5];
                    }

                    callback.Invoke(parameter);
                }
            };

            // Places the ok button's right edge 32 pixels inside the box's right edge.
            x = left + _messageBoxTexture.Width - texture.Width - 32;
            position = new Vector2(x, y);

            _okButton = new IconButton(texture, shadowTexture, _okIcon, _font, position, false)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                OnClick = (button) =>
                {
                    var callback = (Action<object>)Parameters[4];
                    object parameter = null;

                    if (Parameters.Length > 5)
                    {
                        parameter = Parameters[5];
                    }

                    callback.Invoke(parameter);
                }
            };
        }

        public override void Update(GameTime gameTime)
        {
            _cancelButton.Update(gameTime, Input);
            _okButton.Update(gameTime, Input);
        }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.SetRenderTarget(RenderTarget);

            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            // The box bounds are recomputed each frame from Width and Height. The same
            // AdjustForScreen then AdjustForDrawableScreen rectangle is used both to draw the box
            // and to center the text.
            var x = Width / 2 - _messageBoxTexture.Width / 2;
            var y = Height / 2 - _messageBoxTexture.Height / 2;
            var bounds = new Rectangle(x, y, _messageBoxTexture.Width, _messageBoxTexture.Height).AdjustForScreen();

            SpriteBatch.Draw(_messageBoxTexture, bounds.AdjustForDrawableScreen(), Color.White);

            var text = Message;
            var size = _font.MeasureString(text);
            bounds = bounds.AdjustForDrawableScreen();
            // The text offset is relative to the box. A 600-wide box with 200-wide text gives x =
            // 300 - 100 = 200, so the text starts at bounds.X + 200.
            x = (int)(bounds.Width / 2f - size.X / 2);
            y = (int)(bounds.Height / 2f - size.Y / 2);

            SpriteBatch.DrawString(_font, text, new Vector2(bounds.X + x, bounds.Y + y), Color.Black);
            // The buttons are drawn after the text, so they appear on top of the box and the
            // message.
            DrawButtons(gameTime);

            SpriteBatch.End();

            Flush(gameTime);
        }

        private void DrawButtons(GameTime gameTime)
        {
            _cancelButton.Draw(gameTime, SpriteBatch);
            _okButton.Draw(gameTime, SpriteBatch);
        }
    }
}
