/*
 * Builds an on-screen letter keyboard out of GemButtons and edits the string Value with them. The
 * constructor lays out 26 letter keys six per row, then space and backspace after the last
 * letters, and OK and shift near the bottom of the virtual screen. Update and Draw forward to
 * every button, with a background panel drawn first. Letters and space append to Value while its
 * measured width stays within MaxWidth, shift lasts for one accepted character, and OK passes
 * Value to OnOkClick or calls OnInvalid when it is empty.
 */
namespace ElysiumSkies.Common.UI
{
    using Data;
    using Input;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System;
    using System.Collections.Generic;

    public class GemKeyboard : UserInterfaceControl
    {
        private UserInterfaceTextureAtlas _atlas => Database.UserInterfaceTextureAtlases[TextureNames.UI1];
        private SpriteFont _font => Database.Fonts[FontNames.LuminariMedium];

        private const string KeyboardKeys = "abcdefghijklmnopqrstuvwxyz";
        /// <summary>
        /// Letters are added first, in alphabet order, so the first 26 entries are the letter keys;
        /// ShiftClicked depends on that order.
        /// </summary>
        private readonly List<GemButton> _keys = new List<GemButton>();
        private GemButton _shiftButton;
        private GemButton _spaceButton;
        private GemButton _backspaceButton;
        private GemButton _okButton;
        private GemButton _cancelButton;
        private GemPanel _backPanel;
        private bool _shifted;

        public string Value { get; set; }
        public Action<string> OnOkClick { get; set; }
        public Action OnInvalid { get; set; }
        public int MaxWidth { get; set; }

        public GemKeyboard(Vector2 position)
        {
            MaxWidth = 480;
            Position = position;
            var pieceRect = _atlas[UserInterfacePieceNames.WhiteButtonUpSmall];
            // The panel's x is fixed at 16 whatever Position is, and its top sits 24 above the
            // first key row.
            _backPanel = new GemPanel(GemPanelType.Large, new Vector2(16, Position.Y - 24), new Vector2(736, 752));

            var initialX = Position.X + 8;
            var x = initialX;
            var y = Position.Y;
            var width = pieceRect.Width;
            var height = pieceRect.Height;
            var totalCount = 0;
            var lineCount = 0;
            foreach (var letter in KeyboardKeys)
            {
                var key = letter.ToString();
                // Letter keys get an explicit 76 by 77 Size, so their Update keeps it; the OK and
                // shift buttons below set none and take the atlas piece size.
                var button = new GemButton(GemButtonColor.White, GemButtonType.Small, "")
                {
                    Position = new Vector2(x, y),
                    Size = new Vector2(76, 77), 
                    Text = key,
                    UseHover = true,
                    OnClick = (btn) =>
                    {
                        OnButtonClick(key);
                    }
                };
                _keys.Add(button);
                // Keys step by the atlas piece width minus 12, and after the third key of a row an
                // extra 8 splits the row into two groups of three.
                x += width + 8 - 20;
                totalCount++;
                lineCount++;
                if (lineCount == 3)
                {
                    x += 8;
                }
                // After six keys x returns to the start and y moves down a piece height plus 8;
                // the 26 letters fill four rows and leave y and z on a fifth, where space and
                // backspace follow.
                if (totalCount >= 6)
                {
                    totalCount = 0;
                    lineCount = 0;
                    x = initialX;
                    y += height + 8;
                }
            }

            _spaceButton = new GemButton(GemButtonColor.White, GemButtonType.Large, "")
            {
                Position = new Vector2(x, y),
                Size = new Vector2(228, 77),
                Text = "",
                UseHover = true,
                OnClick = (btn) =>
                {
                    OnButtonClick(" ");
                }
            };
            _keys.Add(_spaceButton);
            x += 340;

            _backspaceButton = new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.LeftArrow)
            {
                Position = new Vector2(x, y),
                Size = new Vector2(76, 77),
                IconScale = .45F,
                UseHover = true,
                IconOffset = new Vector2(0, 0),
                OnClick = BackspaceClicked
            };
            _keys.Add(_backspaceButton);


            width = pieceRect.Width;
            height = pieceRect.Height;
            // OK and shift share a row two piece heights above the bottom of the virtual screen,
            // OK left of centre and shift two piece widths to its right.
            x = Globals.VirtualWidth / 2 - width / 2 - width - 32;
            y = Globals.VirtualHeight - height * 2;

            _okButton = new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Accept)
            {
                Position = new Vector2(x, y),
                UseHover = true,
                IconScale = .75F,
                IconOffset = new Vector2(8, 8),
                OnClick = OkClicked
            };
            _keys.Add(_okButton);
            x += width * 2;

            _shiftButton = new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.UpArrow)
            {
                Position = new Vector2(x, y),
                UseHover = true,
                IconScale = .75F,
                IconOffset = new Vector2(8, 8),
                OnClick = ShiftClicked
            };
            _keys.Add(_shiftButton);
        }

        private void OnButtonClick(string key)
        {
            // Concatenating onto a null Value yields just the key, so the first press works before
            // Value is set; ToUpper leaves the space unchanged.
            var newValue = Value + (_shifted ? key.ToUpper() : key);
            // A character that would push the measured width past MaxWidth is dropped, and shift
            // stays on because the return skips the reset below.
            if (_font.MeasureString(newValue).X <= MaxWidth)
            {
                Value = newValue;
            }
            else
            {
                return;
            }
            if (_shifted)
            {
                ShiftClicked(_shiftButton);
            }
        }

        /// <summary>
        /// Flips shift, swaps the arrow icon and rewrites only the first 26 buttons' labels,
        /// leaving space, backspace, OK and shift alone.
        /// </summary>
        private void ShiftClicked(GemButton button)
        {
            _shifted = !_shifted;
            button.ChangeIcon(!_shifted ? UIIcons.UpArrow : UIIcons.DownArrow);
            for (var i = 0; i < KeyboardKeys.Length; i++)
            {
                _keys[i].Text = !_shifted ? _keys[i].Text.ToLower() : _keys[i].Text.ToUpper();
            }
        }

        private void BackspaceClicked(GemButton button)
        {
            if (!string.IsNullOrEmpty(Value))
            {
                // Drops the last character; an empty or null Value is left as it is.
                Value = Value.Substring(0, Value.Length - 1);
            }
        }

        private void OkClicked(GemButton button)
        {
            // An empty or null Value goes to OnInvalid and never reaches OnOkClick.
            if (!string.IsNullOrEmpty(Value))
            {
                OnOkClick?.Invoke(Value);
            }
            else
            {
                OnInvalid?.Invoke();
            }
        }

        public override void Update(GameTime gameTime, InputManager input)
        {
            foreach (var key in _keys)
            {
                key.Update(gameTime, input);
            }
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // The panel is drawn first so every key appears over it.
            _backPanel.Draw(gameTime, spriteBatch);
            foreach (var key in _keys)
            {
                key.Draw(gameTime, spriteBatch);
            }
        }
    }
}
