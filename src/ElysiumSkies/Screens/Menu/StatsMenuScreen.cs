/*
 * Runs a stats menu screen. OnOpen rebuilds the control list: navigation buttons, a 4x3 grid of
 * item slots, a parchment panel, HP, MP and experience bars, and their icons. Each frame, Update
 * advances the player animation, ticks every control and swaps slot icons for items the player
 * holds. Draw then renders the tiled background, controls, animated player sprite and text into
 * the screen's render target. OnOpen must run before Update or Draw, because _backButton is only
 * created there. The bars' Value and Maximum are assigned only in OnOpen.
 */
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Screens;

namespace ElysiumSkies.Screens.Menu
{
    public class StatsMenuScreen : Screen
    {
        #region Fields
        /// <summary>
        /// Holds frame indices into the player's tileset, played in order and looped; 6, 7, 8, 7
        /// runs forward and back, and _tileIndex walks this array rather than the tileset.
        /// </summary>
        private int[] _animationSequence = new[] { 6, 7, 8, 7 };

        private List<UserInterfaceControl> _controls = new List<UserInterfaceControl>();

        private Button _backButton;
        
        /// <summary>
        /// _tileIndex is a position in _animationSequence, and _animationDelta holds the
        /// milliseconds since the last step; Update advances both on a 500 ms beat.
        /// </summary>
        private int _tileIndex;

        private double _animationDelta;
        #endregion Fields

        #region Properties
        public override string Name => ScreenNames.Menu.Stats;

        /// <summary>
        /// Looked up in Database on every access rather than cached, so it returns whatever the
        /// font table holds at that moment.
        /// </summary>
        private SpriteFont _font => Database.Fonts[FontNames.LuminariSmall];

        private Texture2D _stoneTile => Database.Textures[TextureNames.StoneTile];
        #endregion Properties

        #region Methods
        public override void OnOpen()
        {
            // Replacing the list on each open stops controls from piling up across repeated opens;
            // Update's Single lookups would throw once slot names were duplicated.
            _controls = new List<UserInterfaceControl>();
            
            var buttonTexture = Database.Textures[TextureNames.BackButton];
            var x = 16;
            var y = 16;
            var position = new Vector2(x, y);
            // Uses one texture for both button textures. The button is kept outside _controls, so
            // it is updated and drawn separately, after the list controls, and clicking it returns
            // to gameplay.
            _backButton = new Button(buttonTexture, buttonTexture, _font, position)
            {
                HasShadow = true,
                OnClick = (button) =>
                {
                    ScreenManager.ChangeScreen(ScreenNames.Gameplay);
                }
            };

            // Bottom Navigation
            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Backpack)
            {
                Position = new Vector2(8f, 1088f),
                IconScale = 0.7f,
                IconOffset = new Vector2(14f, 12f),
                BackgroundColor = Color.MediumPurple,
                OnClick = (button) => ScreenManager.ChangeScreen(ScreenNames.Menu.Inventory)
            });

            // Each navigation button sits 141 px right of the previous one (8, 149, 290, 431,
            // 572), all at y 1088.
            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Map)
            {
                Position = new Vector2(149f, 1088f),
                IconScale = 0.7f,
                IconOffset = new Vector2(14f, 12f),
                BackgroundColor = Color.MediumPurple,
                OnClick = (button) => ScreenManager.ChangeScreen(ScreenNames.Menu.Map)
            });

            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.SpellBook)
            {
                Position = new Vector2(290f, 1088f),
                IconScale = 0.7f,
                IconOffset = new Vector2(14f, 12f),
                BackgroundColor = Color.MediumPurple,
                OnClick = (button) => ScreenManager.ChangeScreen(ScreenNames.Menu.Magic)
            });

            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Merit)
            {
                Position = new Vector2(431f, 1088f),
                IconScale = 0.7f,
                IconOffset = new Vector2(14f, 12f),
                BackgroundColor = Color.MediumPurple,
                OnClick = (button) => ScreenManager.ChangeScreen(ScreenNames.Menu.Merits)
            });

            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Settings)
            {
                Position = new Vector2(572f, 1088f),
                IconScale = 0.7f,
                IconOffset = new Vector2(14f, 12f),
                BackgroundColor = Color.MediumPurple,
                OnClick = (button) => ScreenManager.ChangeScreen(ScreenNames.Menu.Settings)
            });

            // Stats
            var xInitial = 80;
            // Slot in column c and row r (counting from 0) sits at xInitial +
            // c*(slotWidth+slotPadding), yInitial + r*(slotHeight+slotPadding); slot 7 (c 2, r 1)
            // lands at (80+314, 608+157) = (394, 765).
            var yInitial = 608;
            var slotWidth = 133;
            var slotHeight = 133;
            var slotPadding = 24;
            // Slots start with UIIcons.None, and Update finds them later by Name, so each name
            // must stay unique in the list.
            _controls.Add(new GemIcon(UIIcons.None, new Vector2(xInitial, yInitial), small: false)
            {
                IconScale = 0.75f,
                IconOffset = new Vector2(0, 12),
                Name = "iconSlot1"
            });

            _controls.Add(new GemIcon(UIIcons.None, new Vector2(xInitial + slotWidth + slotPadding, yInitial), small: false)
            {
                IconScale = 0.75f,
                IconOffset = new Vector2(0, 12),
                Name = "iconSlot2"
            });

            _controls.Add(new GemIcon(UIIcons.None, new Vector2(xInitial + (slotWidth * 2) + (slotPadding * 2), yInitial), small: false)
            {
                IconScale = 0.75f,
                IconOffset = new Vector2(0, 12),
                Name = "iconSlot3"
            });

            _controls.Add(new GemIcon(UIIcons.None, new Vector2(xInitial + (slotWidth * 3) + (slotPadding * 3), yInitial), small: false)
            {
                IconScale = 0.75f,
                IconOffset = new Vector2(0, 16),
                Name = "iconSlot4"
            });

            _controls.Add(new GemIcon(UIIcons.None, new Vector2(xInitial, yInitial + slotHeight + slotPadding), small: false)
            {
                IconScale = 0.75f,
                IconOffset = new Vector2(2, 16),
                Name = "iconSlot5"
            });

            _controls.Add(new GemIcon(UIIcons.None, new Vector2(xInitial + slotWidth + slotPadding, yInitial + slotHeight + slotPadding), small: false)
            {
                IconScale = 0.75f,
                IconOffset = new Vector2(0, 12),
                Name = "iconSlot6"
            });

            _controls.Add(new GemIcon(UIIcons.None, new Vector2(xInitial + (slotWidth * 2) + (slotPadding * 2), yInitial + slotHeight + slotPadding), small: false)
            {
                IconScale = 0.75f,
                IconOffset = new Vector2(0, 12),
                Name = "iconSlot7"
            });

            _controls.Add(new GemIcon(UIIcons.None, new Vector2(xInitial + (slotWidth * 3) + (slotPadding * 3), yInitial + slotHeight + slotPadding), small: false)
            {
                IconScale = 0.75f,
                IconOffset = new Vector2(0, 12),
                Name = "iconSlot8"
            });

            _controls.Add(new GemIcon(UIIcons.None, new Vector2(xInitial, yInitial + (slotHeight * 2) + (slotPadding * 2)), small: false)
            {
                IconScale = 0.75f,
                IconOffset = new Vector2(0, 12),
                Name = "iconSlot9"
            });

            _controls.Add(new GemIcon(UIIcons.None, new Vector2(xInitial + slotWidth + slotPadding, yInitial + (slotHeight * 2) + (slotPadding * 2)), small: false)
            {
                IconScale = 0.75f,
                IconOffset = new Vector2(0, 12),
                Name = "iconSlot10"
            });

            _controls.Add(new GemIcon(UIIcons.None, new Vector2(xInitial + (slotWidth * 2) + (slotPadding * 2), yInitial + (slotHeight * 2) + (slotPadding * 2)), small: false)
            {
                IconScale = 0.75f,
                IconOffset = new Vector2(0, 12),
                Name = "iconSlot11"
            });

            _controls.Add(new GemIcon(UIIcons.None, new Vector2(xInitial + (slotWidth * 3) + (slotPadding * 3), yInitial + (slotHeight * 2) + (slotPadding * 2)), small: false)
            {
                IconScale = 0.75f,
                IconOffset = new Vector2(0, 12),
                Name = "iconSlot12"
            });

            // DrawControls draws in list order, so the panel lies above the slot grid and beneath
            // the bars and small icons added after it.
            _controls.Add(new GemPanel(GemPanelType.Parchment, new Vector2(64, 64), new Vector2(640, 544)));

            // The bars are placed from the grid origin minus offset: the HP bar sits at (192,
            // 366), and the MP and experience bars are each 64 px lower, at y 430 and 494.
            var offset = 256;
            _controls.Add(new GemProgress(GemProgressColor.Red, new Vector2(xInitial + 112, yInitial - offset + 14), 458)
            {
                Value = Globals.Player.HP,
                Maximum = Globals.Player.MaxHP,
            });

            _controls.Add(new GemProgress(GemProgressColor.Purple, new Vector2(xInitial + 112, yInitial - offset + 78), 458)
            {
                Value = Globals.Player.MP,
                Maximum = Globals.Player.MaxMP,
            });

            // Maximum is read from Database.Experience at the player's current level.
            _controls.Add(new GemProgress(GemProgressColor.Blue, new Vector2(xInitial + 112, yInitial - offset + 142), 458)
            {
                Value = Globals.Player.Experience,
                Maximum = Database.Experience[Globals.Player.Level],
            });

            // Each small icon sits 48 px left of its bar (x 144) and 14 px above the bar's top.
            _controls.Add(new GemIcon(UIIcons.Heart, new Vector2(xInitial + 64, yInitial - offset), small: true));
            _controls.Add(new GemIcon(UIIcons.Elixir, new Vector2(xInitial + 64, yInitial - offset + 64), small: true));
            _controls.Add(new GemIcon(UIIcons.Star, new Vector2(xInitial + 64, yInitial - offset + 128), small: true));
        }

        public override void Update(GameTime gameTime)
        {
            Database.Update(gameTime);

            // Elapsed milliseconds accumulate until they reach 500, then the frame advances and
            // the counter resets to zero, dropping any excess; a 520 ms frame still advances one
            // step and loses 20 ms.
            _animationDelta += gameTime.ElapsedGameTime.TotalMilliseconds;
            if (_animationDelta >= 500)
            {
                _tileIndex++;
                _animationDelta = 0;

                // Wraps back to the first entry after the last one, keeping _tileIndex inside the
                // sequence that DrawPlayer indexes.
                if (_tileIndex >= _animationSequence.Length)
                {
                    _tileIndex = 0;
                }
            }

            // The back button reads the same Input as the list controls and is updated before
            // them.
            _backButton.Update(gameTime, Input);

            foreach (var control in _controls)
            {
                control.Update(gameTime, Input);
            }

            // Icons are re-applied every frame from the player's flags, so items gained while the
            // screen is open show up; a false flag leaves the slot's current icon as it is.
            if (Globals.Player.HasTorch)
            {
                _controls.Single(x => x.Name == "iconSlot1").As<GemIcon>().ChangeIcon(UIIcons.Torch);
            }

            if (Globals.Player.HasPickaxe)
            {
                _controls.Single(x => x.Name == "iconSlot2").As<GemIcon>().ChangeIcon(UIIcons.Pickaxe);
            }

            if (Globals.Player.HasWindWalkerBoots)
            {
                _controls.Single(x => x.Name == "iconSlot3").As<GemIcon>().ChangeIcon(UIIcons.WindWalkerBoots);
            }

            if (Globals.Player.HasBetwixtWand)
            {
                _controls.Single(x => x.Name == "iconSlot4").As<GemIcon>().ChangeIcon(UIIcons.BetwixtWand);
            }

            if (Globals.Player.HasSigilShield)
            {
                _controls.Single(x => x.Name == "iconSlot5").As<GemIcon>().ChangeIcon(UIIcons.WoodenShield);
            }

            // Both shield checks target iconSlot5; this one runs second, so its icon wins when
            // both flags are set.
            if (Globals.Player.HasShieldOfTheWinds)
            {
                _controls.Single(x => x.Name == "iconSlot5").As<GemIcon>().ChangeIcon(UIIcons.ShieldOfTheWinds);
            }

            if (Globals.Player.HasNorthWindSigil)
            {
                _controls.Single(x => x.Name == "iconSlot9").As<GemIcon>().ChangeIcon(UIIcons.NorthWindSigil);
            }

            if (Globals.Player.HasSouthWindSigil)
            {
                _controls.Single(x => x.Name == "iconSlot10").As<GemIcon>().ChangeIcon(UIIcons.SouthWindSigil);
            }

            if (Globals.Player.HasEastWindSigil)
            {
                _controls.Single(x => x.Name == "iconSlot11").As<GemIcon>().ChangeIcon(UIIcons.EastWindSigil);
            }

            if (Globals.Player.HasWestWindSigil)
            {
                _controls.Single(x => x.Name == "iconSlot12").As<GemIcon>().ChangeIcon(UIIcons.WestWindSigil);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Drawing goes into RenderTarget cleared to black, and Flush is called only after End
            // has closed the batch.
            GraphicsDevice.SetRenderTarget(RenderTarget);
            GraphicsDevice.Clear(Color.Black);
            // In Immediate mode each sprite is drawn as it is submitted, so the call order below
            // sets the layering: background, controls, player, text, then the back button on top.
            SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);

            DrawBackground();
            DrawControls(gameTime);
            DrawPlayer(gameTime);
            DrawText(gameTime);

            _backButton.Draw(gameTime, SpriteBatch);

            SpriteBatch.End();

            Flush(gameTime);
        }

        public void DrawBackground()
        {
            // GetTimeOfDayColor supplies the tint for every background tile.
            var color = GetTimeOfDayColor();

            // The outer loop steps down the screen height by tile height, and the inner loop steps
            // across the width by tile width. The last row and column may run past the edge.
            for (int y = 0; y < Height; y += _stoneTile.Height)
            {
                for (int x = 0; x < Width; x += _stoneTile.Width)
                {
                    SpriteBatch.Draw(_stoneTile, new Vector2(x, y), color);
                }
            }
        }

        private void DrawControls(GameTime gameTime)
        {
            foreach (var control in _controls)
            {
                control.Draw(gameTime, SpriteBatch);
            }
        }

        private void DrawPlayer(GameTime gameTime)
        {
            var player = Globals.Player;

            // Two-step lookup: _tileIndex 0 to 3 picks frames 6, 7, 8, 7, and that frame picks the
            // source rectangle in the tileset.
            var index = _animationSequence[_tileIndex];
            var sourceRectangle = player.Tileset[index];

            var xStart = 128;
            var yStart = 96;
            // Drawn at four times the tileset's cell size; if Width and Height were 32, the sprite
            // would fill 128x128 starting at (128, 96).
            var width = player.Tileset.Width * 4;
            var height = player.Tileset.Height * 4;

            SpriteBatch.Draw(
                player.Tileset.Texture,
                destinationRectangle: new Rectangle(xStart, yStart, width, height),
                sourceRectangle: sourceRectangle,
                color: Color.White
            );
        }

        private void DrawText(GameTime gameTime)
        {
            var icons = Database.Icons;
            var player = Globals.Player;

            // The text column starts at x 320 with rows 64 px apart (96, 160, 224, 288); icons are
            // 64x64, and their value text starts 72 px right, leaving an 8 px gap.
            var x = 320;
            var y = 96;
            SpriteBatch.DrawStringWithShadow(_font, player.Name, new Vector2(x, y), Color.Black, Color.Black);

            y = 160;
            SpriteBatch.DrawStringWithShadow(_font, $"Level: {player.Level}", new Vector2(x, y), Color.Black, Color.Black);

            y = 224;
            var destination = new Rectangle(x, y, 64, 64);
            SpriteBatch.Draw(icons.Texture, destination, sourceRectangle: icons[IconNames.CoinPurse], color: Color.White);
            // Gold is the only value drawn in yellow; its shadow stays black.
            SpriteBatch.DrawStringWithShadow(_font, $"{player.Gold}", new Vector2(x + 72, y), Color.Yellow, Color.Black);

            y = 288;
            destination = new Rectangle(x, y, 64, 64);
            SpriteBatch.Draw(icons.Texture, destination, sourceRectangle: icons[IconNames.Sword01], color: Color.White);
            SpriteBatch.DrawStringWithShadow(_font, $"{player.Attack}", new Vector2(x + 72, y), Color.Black, Color.Black);

            // Defense shares the attack row at y 288 but moves to x 512, so attack and defense sit
            // side by side.
            x = 512;
            y = 288;
            destination = new Rectangle(x, y, 64, 64);
            SpriteBatch.Draw(icons.Texture, destination, sourceRectangle: icons[IconNames.Wood01], color: Color.White);
            SpriteBatch.DrawStringWithShadow(_font, $"{player.Defense}", new Vector2(x + 72, y), Color.Black, Color.Black);
        }
        #endregion Methods
    }
}
