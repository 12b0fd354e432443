/*
 * Draws an on-screen touch and mouse gamepad and turns presses on it into callbacks: a directional
 * pad with an A area in its middle, a start button, and a paged dialog box. Each frame, Update
 * rebuilds the layout from the size and position settings shared through Globals, picks the pad
 * texture, and raises the On...Pressed actions. Draw and DrawDialog then render from the state
 * Update left behind. InDialog carries state between them: Draw clears it, DrawDialog sets it, and
 * the next Update reads it to decide what A and start presses do. After a return from the combat
 * screen, presses are swallowed until the second counted one.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ElysiumSkies.Common.Input;

namespace ElysiumSkies.Common.UI
{
    public class VirtualControls
    {
        /// <summary>
        /// Each texture property looks its entry up in Database on every read rather than caching
        /// it, so it reflects whatever the texture table holds at that moment.
        /// </summary>
        private Texture2D _onePixel => Database.Textures[TextureNames.OnePixel];
        private Texture2D _navShield => Database.Textures[TextureNames.NavShield];
        private Texture2D _navShieldLeft => Database.Textures[TextureNames.NavShieldLeft];
        private Texture2D _navShieldRight => Database.Textures[TextureNames.NavShieldRight];
        private Texture2D _navShieldUp => Database.Textures[TextureNames.NavShieldUp];
        private Texture2D _navShieldDown => Database.Textures[TextureNames.NavShieldDown];
        private Texture2D _navShieldSelect => Database.Textures[TextureNames.NavShieldSelect];
        private Texture2D _navShieldLeftSelect => Database.Textures[TextureNames.NavShieldLeftSelect];
        private Texture2D _navShieldRightSelect => Database.Textures[TextureNames.NavShieldRightSelect];
        private Texture2D _navShieldUpSelect => Database.Textures[TextureNames.NavShieldUpSelect];
        private Texture2D _navShieldDownSelect => Database.Textures[TextureNames.NavShieldDownSelect];
        private Texture2D _dialogBox => Database.Textures[TextureNames.DialogBox];
        private Texture2D _nameHeader => Database.Textures[TextureNames.SelectBattleButtonUp];

        private SpriteFont _font => Database.Fonts[FontNames.HighTowerFont];

        public bool InDialog { get; set; }
        public bool AtEndOfDialog { get; set; }
        public int CurrentPage { get; set; }
        public bool IsEnabled { get; set; }
        /// <summary>
        /// Position and Size have no backing field of their own; they read and write Globals, so
        /// every VirtualControls instance shares one setting.
        /// </summary>
        public VirtualControlPosition Position
        {
            get => Globals.VirtualControlPosition;
            set => Globals.VirtualControlPosition = value;
        }
        public VirtualControlSize Size
        {
            get => Globals.VirtualControlSize;
            set => Globals.VirtualControlSize = value;
        }
        public Action OnUpPressed { get; set; }
        public Action OnDownPressed { get; set; }
        public Action OnLeftPressed { get; set; }
        public Action OnRightPressed { get; set; }
        public Action OnStartPressed { get; set; }
        public Action OnAPressed { get; set; }
        public Action OnBPressed { get; set; }

        /// <summary>
        /// Starting layout values in virtual units; Update overwrites _dpadPosition and _dpadSize
        /// every frame from Position and Size.
        /// </summary>
        Vector2 _dpadPosition = new Vector2(264, 896);
        Vector2 _dpadSize = new Vector2(240, 240);
        /// <summary>
        /// Base hit box for one pad arm as width by height; Update scales it for Large and Small
        /// and swaps it for the left and right arms.
        /// </summary>
        Vector2 _boundsSize = new Vector2(96, 80);
        /// <summary>
        /// Start button anchor, 160 units in from the right edge and 64 down; Update adds
        /// StartButtonYOffset to Y each frame.
        /// </summary>
        Vector2 _startPosition = new Vector2(Globals.VirtualWidth - 160, 64);

        Rectangle _dPadBoundsUp;
        Rectangle _dPadBoundsDown;
        Rectangle _dPadBoundsLeft;
        Rectangle _dPadBoundsRight;
        Rectangle _startBounds;
        Rectangle _aBounds;
        Rectangle _dialogABounds;

        public float StartButtonYOffset { get; set; }

        Texture2D _dpadTexture;
        /// <summary>
        /// True while the pad should show its highlighted variant; chosen in Update and used to
        /// choose the texture for a pressed direction.
        /// </summary>
        bool _isSelect;

        /// <summary>
        /// Input swallowing after combat: _eatInput arms it, and _eatCount counts presses that hit
        /// a control while it is armed.
        /// </summary>
        bool _eatInput;
        int _eatCount;

        public VirtualControls()
        {
            StartButtonYOffset = 0;
            // Built once from the dialog box texture size, so it is not recomputed when Update
            // changes the rest of the layout; while InDialog is true, releases in this area act as
            // A.
            _dialogABounds = new Rectangle(64, 896, _dialogBox.Width, _dialogBox.Height).AdjustForScreen();
            IsEnabled = true;
        }

        public void Update(GameTime gameTime, Screen screen, InputManager input)
        {
            // Resets to the plain pad so that a frame with no press shows no leftover direction
            // texture.
            _dpadTexture = _navShield;

            // Recomputed each frame so that StartButtonYOffset changes apply right away; 102 by
            // 102 is the tap area, and Draw draws the start icon into the same rectangle.
            _startBounds = new Rectangle((int)_startPosition.X, (int)(_startPosition.Y + StartButtonYOffset), 102, 102).AdjustForScreen();

            switch (Size)
            {
                case VirtualControlSize.Normal:
                    _dpadSize = new Vector2(240, 240);
                    break;
                case VirtualControlSize.Small:
                    _dpadSize = new Vector2(180, 180);
                    break;
                case VirtualControlSize.Large:
                    _dpadSize = new Vector2(360, 360);
                    break;
            }
            switch (Position)
            {
                case VirtualControlPosition.Center:
                    // Every position puts the pad's top a quarter of its height above a full pad
                    // height from the bottom; for Normal (240) that is VirtualHeight - 300. Only X
                    // differs: centred, centred on the first quarter, or centred on the last
                    // quarter.
                    _dpadPosition = new Vector2(Globals.VirtualWidth / 2 - _dpadSize.X / 2, (Globals.VirtualHeight) - _dpadSize.Y - _dpadSize.Y / 4);
                    break;
                case VirtualControlPosition.Left:
                    _dpadPosition = new Vector2(Globals.VirtualWidth / 4 - _dpadSize.X / 2, (Globals.VirtualHeight) - _dpadSize.Y - _dpadSize.Y / 4);
                    break;
                case VirtualControlPosition.Right:
                    _dpadPosition = new Vector2(Globals.VirtualWidth - Globals.VirtualWidth / 4 - _dpadSize.X / 2, (Globals.VirtualHeight) - _dpadSize.Y - _dpadSize.Y / 4);
                    break;
            }

            int w = (int)_boundsSize.X;
            int h = (int)_boundsSize.Y;
            // Arm offsets are fixed per size, not derived from _dpadSize. Left and right pass (h,
            // w) so their boxes are tall rather than wide; Normal gives 96x80 up and down and
            // 80x96 left and right.
            switch (Size)
            {
                case VirtualControlSize.Normal:
                    w = (int)_boundsSize.X;
                    h = (int)_boundsSize.Y;

                    _dPadBoundsUp = new Rectangle((int)_dpadPosition.X + 74, (int)_dpadPosition.Y, w, h).AdjustForScreen();
                    _dPadBoundsLeft = new Rectangle((int)_dpadPosition.X, (int)_dpadPosition.Y + 75, h, w).AdjustForScreen();
                    _dPadBoundsRight = new Rectangle((int)_dpadPosition.X + 165, (int)_dpadPosition.Y + 75, h, w).AdjustForScreen();
                    _dPadBoundsDown = new Rectangle((int)_dpadPosition.X + 75, (int)_dpadPosition.Y + 166, w, h).AdjustForScreen();
                    // A sits at 2/5 of the pad on both axes with a side of 2/9 of it; for Normal
                    // 240 that is offset 96 and size 53.
                    _aBounds = new Rectangle((int)_dpadPosition.X + (int)(_dpadSize.X / 2.5f), (int)_dpadPosition.Y + (int)(_dpadSize.Y / 2.5f), (int)(_dpadSize.X / 4.5f), (int)(_dpadSize.Y / 4.5f)).AdjustForScreen();
                    break;
                case VirtualControlSize.Large:
                    // Large scales the arm box by 1.33: 96x80 becomes 127x106 after truncation; A
                    // gets offset 144 and size 80 from the 360 pad.
                    w = (int)(_boundsSize.X * 1.33f);
                    h = (int)(_boundsSize.Y * 1.33f);
                    _dPadBoundsUp = new Rectangle((int)_dpadPosition.X + 120, (int)_dpadPosition.Y, w, h).AdjustForScreen();
                    _dPadBoundsLeft = new Rectangle((int)_dpadPosition.X, (int)_dpadPosition.Y + 117, h, w).AdjustForScreen();
                    _dPadBoundsRight = new Rectangle((int)_dpadPosition.X + 242, (int)_dpadPosition.Y + 117, h, w).AdjustForScreen();
                    _dPadBoundsDown = new Rectangle((int)_dpadPosition.X + 120, (int)_dpadPosition.Y + 247, w, h).AdjustForScreen();
                    _aBounds = new Rectangle((int)_dpadPosition.X + (int)(_dpadSize.X / 2.5f), (int)_dpadPosition.Y + (int)(_dpadSize.Y / 2.5f), (int)(_dpadSize.X / 4.5f), (int)(_dpadSize.Y / 4.5f)).AdjustForScreen();
                    break;
                case VirtualControlSize.Small:
                    // Small scales by 0.66: 96x80 becomes 63x52; A gets offset 72 and size 40 from
                    // the 180 pad.
                    w = (int)(_boundsSize.X * 0.66f);
                    h = (int)(_boundsSize.Y * 0.66f);
                    _dPadBoundsUp = new Rectangle((int)_dpadPosition.X + 67, (int)_dpadPosition.Y, w, h).AdjustForScreen();
                    _dPadBoundsLeft = new Rectangle((int)_dpadPosition.X, (int)_dpadPosition.Y + 65, h, w).AdjustForScreen();
                    _dPadBoundsRight = new Rectangle((int)_dpadPosition.X + 140, (int)_dpadPosition.Y + 65, h, w).AdjustForScreen();
                    _dPadBoundsDown = new Rectangle((int)_dpadPosition.X + 67, (int)_dpadPosition.Y + 136, w, h).AdjustForScreen();
                    _aBounds = new Rectangle((int)_dpadPosition.X + (int)(_dpadSize.X / 2.5f), (int)_dpadPosition.Y + (int)(_dpadSize.Y / 2.5f), (int)(_dpadSize.X / 4.5f), (int)(_dpadSize.Y / 4.5f)).AdjustForScreen();
                    break;
            }

            // Highlighting is chosen in this order: any NPC on the current map that
            // CanInteractWith, then a mining point the player faces, then any other interaction
            // the player faces. The NPC test looks at the map only, not at where the player faces.
            if (Database.NPCs.Any(x => x.Map == Globals.CurrentMap.Name && x.CanInteractWith))
            {
                _dpadTexture = _navShieldSelect;
                _isSelect = true;
            } else if (Globals.Player.FacingMiningPoint())
            {
                _dpadTexture = _navShieldSelect;
                _isSelect = true;
            } else if (Globals.Player.FacingInteraction())
            {
                _dpadTexture = _navShieldSelect;
                _isSelect = true;
            }
            else
            {
                _dpadTexture = _navShield;
                _isSelect = false;
            }

            // Layout and highlight are still updated while disabled, so Draw keeps working; only
            // input handling is skipped.
            if (!IsEnabled)
                return;

            var lastScreen = screen.ScreenManager.LastScreen;

            if (lastScreen != null)
            {
                // The first Update that sees CombatScreen as the last screen arms suppression and
                // skips input for that frame. While _eatInput stays set, this block does not
                // re-arm or reset the count.
                if (lastScreen.GetType() == typeof(global::ElysiumSkies.Screens.CombatScreen))
                {
                    if (!_eatInput)
                    {
                        _eatCount = 0;
                        _eatInput = true;
                        return;
                    }
                }
            }

            // Directions fire on a release and also on every frame the touch or left button is
            // held, so holding an arm repeats the action each Update. More than one arm can fire
            // in a frame, and the last one checked decides the texture.
            if (input.Touch.IsReleased(_dPadBoundsUp) || input.Mouse.IsReleased(MouseButtons.Left, _dPadBoundsUp) || 
                input.Mouse.IsHeld(MouseButtons.Left, _dPadBoundsUp) || input.Touch.IsHeld(_dPadBoundsUp))
            {
                // While suppression is armed, the first counted press is dropped. The second one
                // clears LastScreen and disarms, but that press is dropped too, so only the third
                // does anything.
                if (_eatInput)
                {
                    _eatCount++;
                    if (_eatCount < 2) return;
                    screen.ScreenManager.LastScreen = null;
                    _eatInput = false;
                    return;
                }
                _dpadTexture = _navShieldUp;
                if (_isSelect)
                    _dpadTexture = _navShieldUpSelect;
                // Uses the null-conditional invoke, so a callback that is not set is simply
                // skipped.
                OnUpPressed?.Invoke();
            }

            if (input.Touch.IsReleased(_dPadBoundsDown) || input.Mouse.IsReleased(MouseButtons.Left, _dPadBoundsDown) ||
                input.Mouse.IsHeld(MouseButtons.Left, _dPadBoundsDown) || input.Touch.IsHeld(_dPadBoundsDown))
            {
                if (_eatInput)
                {
                    _eatCount++;
                    if (_eatCount < 2) return;
                    screen.ScreenManager.LastScreen = null;
                    _eatInput = false;
                    return;
                }
                _dpadTexture = _navShieldDown;
                if (_isSelect)
                    _dpadTexture = _navShieldDownSelect;
                OnDownPressed?.Invoke();
            }

            if (input.Touch.IsReleased(_dPadBoundsLeft) || input.Mouse.IsReleased(MouseButtons.Left, _dPadBoundsLeft) ||
                input.Mouse.IsHeld(MouseButtons.Left, _dPadBoundsLeft) || input.Touch.IsHeld(_dPadBoundsLeft))
            {
                if (_eatInput)
                {
                    _eatCount++;
                    if (_eatCount < 2) return;
                    screen.ScreenManager.LastScreen = null;
                    _eatInput = false;
                    return;
                }
                _dpadTexture = _navShieldLeft;
                if (_isSelect)
                    _dpadTexture = _navShieldLeftSelect;
                OnLeftPressed?.Invoke();
            }

            if (input.Touch.IsReleased(_dPadBoundsRight) || input.Mouse.IsReleased(MouseButtons.Left, _dPadBoundsRight) ||
                input.Mouse.IsHeld(MouseButtons.Left, _dPadBoundsRight) || input.Touch.IsHeld(_dPadBoundsRight))
            {
                if (_eatInput)
                {
                    _eatCount++;
                    if (_eatCount < 2) return;
                    screen.ScreenManager.LastScreen = null;
                    _eatInput = false;
                    return;
                }
                _dpadTexture = _navShieldRight;
                if (_isSelect)
                    _dpadTexture = _navShieldRightSelect;
                OnRightPressed?.Invoke();
            }

            // InDialog holds what the last Draw or DrawDialog left behind. When a dialog is open,
            // A reacts to the whole dialog box area instead of the pad centre, and only to a
            // release, never to a hold.
            if (InDialog)
            {
                if (input.Touch.IsReleased(_dialogABounds) || input.Mouse.IsReleased(MouseButtons.Left, _dialogABounds))
                {
                    if (_eatInput)
                    {
                        _eatCount++;
                        if (_eatCount < 2) return;
                        screen.ScreenManager.LastScreen = null;
                        _eatInput = false;
                        return;
                    }
                    OnAPressed?.Invoke();
                }
            } else
            {
                // This path, like the others, clears LastScreen as it ends suppression, so it is not
                // re-armed on the next Update.
                if (input.Touch.IsReleased(_aBounds) || input.Mouse.IsReleased(MouseButtons.Left, _aBounds))
                {
                    if (_eatInput)
                    {
                        _eatCount++;
                        if (_eatCount < 2) return;
                        screen.ScreenManager.LastScreen = null;
                        _eatInput = false;
                        return;
                    }
                    OnAPressed?.Invoke();
                }
            }

            // During dialog, start acts as a skip: it marks the dialog finished before raising the
            // A callback, so the handler sees AtEndOfDialog as true.
            if (InDialog)
            {
                if (input.Touch.IsReleased(_startBounds) || input.Mouse.IsReleased(MouseButtons.Left, _startBounds))
                {
                    if (_eatInput)
                    {
                        _eatCount++;
                        if (_eatCount < 2)
                            return;
                        screen.ScreenManager.LastScreen = null;
                        _eatInput = false;
                        return;
                    }
                    AtEndOfDialog = true;
                    OnAPressed?.Invoke();
                }
            }
            else
            {
                // This branch raises OnStartPressed straight away and does not go through the
                // suppression counter.
                if (input.Touch.IsReleased(_startBounds) || input.Mouse.IsReleased(MouseButtons.Left, _startBounds))
                    OnStartPressed?.Invoke();
            }
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Clears the dialog flag. A DrawDialog call after this in the same frame sets it
            // again, so the order of the calls decides what the next Update sees.
            InDialog = false;

            // _dpadTexture stays null until the first Update runs, so nothing is drawn before
            // then.
            if (_dpadTexture == null)
                return;

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            // The pad is drawn at its raw virtual position and size, while the start icon goes
            // through AdjustForDrawableScreen on the already adjusted _startBounds.
            spriteBatch.Draw(_dpadTexture, new Rectangle((int)_dpadPosition.X, (int)_dpadPosition.Y, (int)_dpadSize.X, (int)_dpadSize.Y), Color.White);
            var icons = Database.Icons.Texture;
            var iconBounds = Database.Icons[IconNames.Inventory];
            spriteBatch.Draw(icons, _startBounds.AdjustForDrawableScreen(), iconBounds, Color.White);
            spriteBatch.End();
        }

        /// <summary>
        /// Public and static, so changing it changes the advance marker for every instance; it is
        /// drawn as its own line under the current page.
        /// </summary>
        public static string AdvanceString = "           ↓";
        /// <summary>
        /// Wraps a plain list of lines in a temporary NPC under the dialog key "Default", so both
        /// overloads share one rendering path. The name header then depends on what Name that new
        /// NPC has.
        /// </summary>
        public void DrawDialog(GameTime gameTime, SpriteBatch spriteBatch, List<string> dialog)
        {
            InDialog = true;
            NPC npc = new NPC();
            npc.AddDialog("Default", dialog);
            npc.ChangeDialog("Default");
            DrawDialog(gameTime, spriteBatch, npc);
        }
        public void DrawDialog(GameTime gameTime, SpriteBatch spriteBatch, NPC npc)
        {
            InDialog = true;

            // Places the box 64 units from the left and 384 above the bottom (128 + 160 + 96).
            Vector2 pos = new Vector2(0, Globals.VirtualHeight - 128 - 160) + new Vector2(64, 0) + new Vector2(0, -96);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(_dialogBox, pos, Color.White.WithOpacity(0.85f));

            // Merchants and NPCs without a name get no header. The header uses the top half of the
            // texture's height and sits directly above the box, with the name inset by 32 and 20.
            if (!npc.IsMerchant && !string.IsNullOrEmpty(npc.Name))
            {
                int w = _nameHeader.Width;
                int h = _nameHeader.Height / 2;
                int x = (int)pos.X;
                int y = (int)(pos.Y - h);
                Rectangle r = new Rectangle(x, y, w, h);
                spriteBatch.Draw(_nameHeader, r, Color.White.WithOpacity(0.85f));
                spriteBatch.DrawString(_font, npc.Name, new Vector2(x + 32, y + 20), Color.Black);
            }

            // Splits the current dialog into pages of five lines. For example, 12 lines give pages
            // of 5, 5 and 2, and the last partial page is added after the loop.
            List<List<string>> chunks = new List<List<string>>();
            List<string> currentList = new List<string>();
            int currentNum = 0;

            foreach (var text in npc.CurrentDialog)
            {
                currentList.Add(text);
                currentNum++;

                if (currentNum == 5)
                {
                    chunks.Add(currentList);
                    currentList = new List<string>();
                    currentNum = 0;
                }

            }
            if (currentList.Count > 0)
                chunks.Add(currentList);

            float yIncremental = 32;
            // CurrentPage must index an existing page. An empty dialog gives no pages at all, so
            // there is nothing valid to index.
            foreach (var text in chunks[CurrentPage])
            {
                Color color = Color.Black;
                string result = text;

                // Measured before any tag is removed; only the height is used, to step to the next
                // line.
                var size = _font.MeasureString(text);

                // Each tag test looks at the original text, so when a line has more than one tag,
                // the last match in this order sets the colour and only that tag is removed; the
                // others stay in the drawn string.
                if (text.Contains("<r>"))
                {
                    color = Color.Red;
                    result = text.Replace("<r>", "");
                }
                if (text.Contains("<b>"))
                {
                    color = Color.Blue;
                    result = text.Replace("<b>", "");
                }
                if (text.Contains("<g>"))
                {
                    color = Color.Green;
                    result = text.Replace("<g>", "");
                }
                if (text.Contains("<o>"))
                {
                    color = Color.Orange;
                    result = text.Replace("<o>", "");
                }
                if (text.Contains("<y>"))
                {
                    color = Color.Yellow;
                    result = text.Replace("<y>", "");
                }
                if (text.Contains("<i>"))
                {
                    color = Color.Indigo;
                    result = text.Replace("<i>", "");
                }
                if (text.Contains("<v>"))
                {
                    color = Color.Violet;
                    result = text.Replace("<v>", "");
                }
                if (text.Contains("<w>"))
                {
                    color = Color.White;
                    result = text.Replace("<w>", "");
                }

                spriteBatch.DrawString(_font, result, pos + new Vector2(32, yIncremental), color);
                // Lines start 32 below the box top and are spaced by the font line height plus 8.
                yIncremental += (size.Y + 8);
            }

            // Recomputed on every draw, so paging backward clears it again; the caller's paging
            // logic can use it to close the dialog instead of advancing CurrentPage.
            if (CurrentPage == chunks.Count - 1)
            {
                AtEndOfDialog = true;
            } else
            {
                AtEndOfDialog = false;
            }

            spriteBatch.DrawString(_font, AdvanceString, pos + new Vector2(32, yIncremental), Color.Black);

            var icons = Database.Icons.Texture;
            // During dialog the start button area shows a cancel icon, matching how Update treats
            // start as a skip to the end.
            var iconBounds = Database.Icons[IconNames.CancelDialog];
            spriteBatch.Draw(icons, _startBounds.AdjustForDrawableScreen(), iconBounds, Color.White);
            spriteBatch.End();
        }
    }
}
