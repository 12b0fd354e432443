/*
 * Shows the player's merits as a paged list, six rows to a page, alongside a row of menu buttons
 * that switch to other menu screens. OnOpen has to run before Update or Draw, because it builds
 * the button list and resets the page fields that both of them read. The arrow buttons change
 * _currentPage, and DrawMerits then reads it to choose which slice of Database.Merits to draw.
 * Draw renders the tiled background, the buttons and the title in one sprite batch. It then draws
 * each merit row in a batch of its own.
 */
using System.Collections.Generic;
using System.Linq;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Input;
using ElysiumSkies.Common.Screens;
using ElysiumSkies.Common.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Screens.Menu
{
    public class MeritsMenuScreen : Screen
    {
        /// <summary>
        /// Number of merit rows drawn per page. DrawMerits uses it both to skip earlier pages and
        /// to cap the rows taken.
        /// </summary>
        private int _itemsPerPage = 6;
        /// <summary>
        /// Holds the five menu gem buttons and the two page arrows. Update and DrawButtons walk it
        /// in insertion order, and the back button is kept outside it.
        /// </summary>
        private List<UserInterfaceControl> _controls;
        /// <summary>
        /// Zero-based index of the page being shown. The arrow handlers keep it between 0 and
        /// _pageCount.
        /// </summary>
        private int _currentPage;
        /// <summary>
        /// Holds the highest reachable page index, not a count of pages. The right arrow clamps
        /// _currentPage to this value.
        /// </summary>
        private int _pageCount;

        private Texture2D _stoneTile => Database.Textures[TextureNames.StoneTile];
        private SpriteFont _font => Database.Fonts[FontNames.UserInterfaceFontSmall];
        private SpriteFont _luminariFont => Database.Fonts[FontNames.LuminariSmall];

        private Button _backButton;

        public override string Name => ScreenNames.Menu.Merits;

        public override void OnOpen()
        {
            _controls = new List<UserInterfaceControl>();

            // Integer division rounds down. With 14 merits this gives 13 / 6 = 2, so pages 0 to 2
            // can be reached and page 2 shows the last two merits.
            _pageCount = (Database.Merits.Count - 1) / _itemsPerPage;
            _currentPage = 0;

            var buttonTexture = Database.Textures[TextureNames.BackButton];
            var x = 16;
            var y = 16;
            var position = new Vector2(x, y);

            // Back returns to the Stats screen. It is updated and drawn on its own, ahead of
            // _controls.
            _backButton = new Button(buttonTexture, buttonTexture, _font, position)
            {
                HasShadow = true,
                OnClick = button => { ScreenManager.ChangeScreen(ScreenNames.Menu.Stats); }
            };

            // The five menu buttons share y = 1088 and sit 141 pixels apart: x = 8, 149, 290, 431
            // and 572.
            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Backpack)
            {
                Position = new Vector2(8, 1088),
                IconScale = 0.7f,
                IconOffset = new Vector2(14, 12),
                BackgroundColor = Color.MediumPurple,

                OnClick = button =>
                {
                    ScreenManager.ChangeScreen(ScreenNames.Menu.Inventory);
                }
            });

            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Map)
            {
                Position = new Vector2(149, 1088),
                IconScale = 0.7f,
                IconOffset = new Vector2(14, 12),
                BackgroundColor = Color.MediumPurple,

                OnClick = button =>
                {
                    ScreenManager.ChangeScreen(ScreenNames.Menu.Map);
                }
            });

            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.SpellBook)
            {
                Position = new Vector2(290, 1088),
                IconScale = 0.7f,
                IconOffset = new Vector2(14, 12),
                BackgroundColor = Color.MediumPurple,

                OnClick = button =>
                {
                    ScreenManager.ChangeScreen(ScreenNames.Menu.Magic);
                }
            });

            // IsToggled marks this button as the screen now showing; its click still calls
            // ChangeScreen with the Merits screen name.
            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Merit)
            {
                Position = new Vector2(431, 1088),
                IconScale = 0.7f,
                IconOffset = new Vector2(14, 12),
                BackgroundColor = Color.MediumPurple,
                IsToggled = true,

                OnClick = button =>
                {
                    ScreenManager.ChangeScreen(ScreenNames.Menu.Merits);
                }
            });

            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Settings)
            {
                Position = new Vector2(572, 1088),
                IconScale = 0.7f,
                IconOffset = new Vector2(14, 12),
                BackgroundColor = Color.MediumPurple,

                OnClick = button =>
                {
                    ScreenManager.ChangeScreen(ScreenNames.Menu.Settings);
                }
            });

            // Steps back one page. A click on page 0 goes to -1 and is clamped straight back to 0.
            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.LeftArrow)
            {
                Position = new Vector2(64, 912),
                IconScale = 0.5f,
                BackgroundColor = Color.Silver,
                Scale = 1.0f,

                OnClick = button =>
                {
                    _currentPage--;

                    if (_currentPage < 0)
                    {
                        _currentPage = 0;
                    }
                }
            });

            // Steps forward one page, clamped to _pageCount. With 14 merits, clicks from page 0
            // give 1, then 2, then 2 again.
            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.RightArrow)
            {
                Position = new Vector2(576, 912),
                IconScale = 0.5f,
                BackgroundColor = Color.Silver,
                Scale = 1.0f,

                OnClick = button =>
                {
                    _currentPage++;

                    if (_currentPage >= _pageCount)
                    {
                        _currentPage = _pageCount;
                    }
                }
            });
        }

        public override void Update(GameTime gameTime)
        {
            // Database.Update is called every frame before any button is updated.
            Database.Update(gameTime);

            _backButton.Update(gameTime, Input);

            foreach (var control in _controls)
            {
                control.Update(gameTime, Input);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.SetRenderTarget(RenderTarget);
            GraphicsDevice.Clear(Color.Black);

            // Immediate mode sends each draw to the device as soon as it is made. This batch
            // covers the background, the buttons and the title, and is ended before DrawMerits
            // opens its own batches.
            SpriteBatch.Begin(
                    SpriteSortMode.Immediate,
                    BlendState.NonPremultiplied);

            DrawBackground();
            DrawButtons(gameTime);

            var title = "Merits";
            var titleSize = _luminariFont.MeasureString(title);
            // Centres the title across the virtual width. With a width of 720 and a title 200
            // pixels wide, mx = 360 - 100 = 260.
            var mx = (Globals.VirtualWidth / 2f) - (titleSize.X / 2f);
            var my = 16;

            // The shadow is drawn first, 2 pixels down and right at 75% black, so the light-blue
            // title drawn next lands on top of it.
            SpriteBatch.DrawString(_luminariFont, title, new Vector2(mx + 2, my + 2), Color.Black.WithOpacity(0.75f));
            SpriteBatch.DrawString(_luminariFont, title, new Vector2(mx, my), Color.LightBlue);

            SpriteBatch.End();

            DrawMerits(gameTime);

            Flush(gameTime);
        }

        public void DrawBackground()
        {
            // Every tile is tinted with the colour GetTimeOfDayColor returns.
            var color = GetTimeOfDayColor();

            // Tiles run from the origin until they pass Width and Height, so tiles at the right
            // and bottom edges may be cut off.
            for (var y = 0; y < Height; y += _stoneTile.Height)
            {
                for (var x = 0; x < Width; x += _stoneTile.Width)
                {
                    SpriteBatch.Draw(_stoneTile, new Vector2(x, y), color);
                }
            }
        }

        void DrawButtons(GameTime gameTime)
        {
            _backButton.Draw(gameTime, SpriteBatch);

            foreach (var control in _controls)
            {
                control.Draw(gameTime, SpriteBatch);
            }
        }

        void DrawMerits(GameTime gameTime)
        {
            var grayscaleShader = Database.Shaders[ShaderNames.Grayscale];
            var mx = 64;
            var my = 128;

            // Skip and Take select the current page's slice. On page 2 with 14 merits, Skip(12)
            // leaves the last two merits.
            foreach (var merit in Database.Merits.Skip(_currentPage * _itemsPerPage)
                                                  .Take(_itemsPerPage))
            {
                var atlas = Database.UserInterfaceTextureAtlases[TextureNames.UIIcons];
                var ui2Atlas = Database.UserInterfaceTextureAtlases[TextureNames.UI2];

                var iconSource = atlas[merit.Icon];
                var parchmentSource = ui2Atlas[UserInterfacePieceNames.Parchment];
                var typeIconSource = merit.TypeIcon;

                // Unlocked merits get cyan text and a fully opaque parchment. Locked ones get dim
                // gray text over a parchment at 75% opacity.
                var iconColor = merit.IsUnlocked ? Color.Cyan : Color.DimGray;
                // A secret merit shows "??????" while it is locked. The check below swaps in its
                // real name once it is unlocked, and non-secret merits always show their name.
                var text = merit.IsSecret ? "??????" : merit.Name;
                var opacity = merit.IsUnlocked ? 1.0f : 0.75f;

                if (merit.IsUnlocked && merit.IsSecret)
                {
                    text = merit.Name;
                }

                // Each row gets its own batch, so the shader pass chosen for one merit applies
                // only within that row's batch.
                SpriteBatch.Begin(
                    SpriteSortMode.Immediate,
                    BlendState.NonPremultiplied);

                // The 640×96 parchment starts 8 pixels up and left of the row origin. The name
                // text sits at x + 128, to the right of both icons.
                SpriteBatch.Draw(ui2Atlas.Texture, new Rectangle(mx - 8, my - 8, 640, 96), parchmentSource, Color.White.WithOpacity(opacity));
                SpriteBatch.DrawStringWithShadow(_font, text, new Vector2(mx + 128, my + 16), iconColor, Color.Black);

                // The pass is applied after the parchment and name are drawn. Only the two icon
                // draws that follow come after it: pass 0 for a locked merit, pass 1 for an
                // unlocked one.
                if (!merit.IsUnlocked)
                {
                    grayscaleShader.CurrentTechnique.Passes[0].Apply();
                }
                else
                {
                    grayscaleShader.CurrentTechnique.Passes[1].Apply();
                }

                // The type icon and the merit icon are 48-pixel squares at x + 16 and x + 64. Both
                // are drawn from the UIIcons atlas texture.
                SpriteBatch.Draw(atlas.Texture, new Rectangle(mx + 16, my + 16, 48, 48), typeIconSource, Color.White);
                SpriteBatch.Draw(atlas.Texture, new Rectangle(mx + 64, my + 16, 48, 48), iconSource, Color.White);

                SpriteBatch.End();

                // Rows step down by the parchment height, 96 pixels. Six rows starting at y = 128
                // finish at y = 704.
                my += 96;
            }
        }
    }
}
