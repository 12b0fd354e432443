/*
 * Shows the about pages. The pages are a fixed, ordered list of textures, and _currentPage indexes
 * into it. OnOpen resets that index to the first page and builds a back button to the title screen
 * plus two arrow buttons that step the index. Each frame, Update passes input to the back button
 * and both arrows. Draw clears the screen's render target to black, draws the current page at the
 * origin, then the buttons and a page counter, and finally hands the result to Flush.
 */
using System.Collections.Generic;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.UI;
using ElysiumSkies.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Common.Screens.Title
{
    /// <summary>
    /// The about pages, one full-screen picture at a time, turned with the arrows at the bottom.
    /// </summary>
    public class AboutScreen : Screen
    {
        #region Variables
        /// <summary>
        /// The array order is the reading order. Adding a texture here adds a page, and both the
        /// arrows and the counter follow _pages.Length.
        /// </summary>
        private readonly TextureNames[] _pages = new[]
        {
            TextureNames.AboutPage1,
            TextureNames.AboutPage2,
            TextureNames.AboutPage3,
            TextureNames.AboutPage4
        };
        /// <summary>
        /// Kept between 0 and _pages.Length - 1 by the arrow handlers, so it can always index
        /// _pages in Draw.
        /// </summary>
        private int _currentPage;

        private Button _backButton;
        /// <summary>
        /// Holds only the two arrows. The back button is stored separately, but it is updated and
        /// drawn on the same frames.
        /// </summary>
        private List<UserInterfaceControl> _controls;
        #endregion Variables

        #region Properties
        public override string Name => ScreenNames.About;
        private SpriteFont _font => Database.Fonts[FontNames.UserInterfaceFont];
        private SpriteFont _smallFont => Database.Fonts[FontNames.UserInterfaceFontSmall];
        #endregion Properties

        #region Methods
        /// <summary>
        /// Always starts from the first page.
        /// </summary>
        public override void OnOpen()
        {
            _currentPage = 0;
            _controls = new List<UserInterfaceControl>();

            var buttonTexture = Database.Textures[TextureNames.BackButton];
            _backButton = new Button(buttonTexture, buttonTexture, _font, new Vector2(16, 16))
            {
                HasShadow = true,
                OnClick = (btn) =>
                {
                    ScreenManager.ChangeScreen(ScreenNames.Title);
                }
            };

            // The arrows stop at the first and the last page.
            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.LeftArrow)
            {
                Position = new Vector2(64, 912),
                IconScale = 0.5f,
                BackgroundColor = Color.Silver,
                Scale = 1.0f,
                OnClick = (button) =>
                {
                    if (_currentPage > 0)
                    {
                        _currentPage--;
                    }
                }
            });

            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.RightArrow)
            {
                Position = new Vector2(576, 912),
                IconScale = 0.5f,
                BackgroundColor = Color.Silver,
                Scale = 1.0f,
                OnClick = (button) =>
                {
                    // With four pages the last index is 3. From the third page (index 2), one tap
                    // moves to index 3, and any further tap is ignored.
                    if (_currentPage < _pages.Length - 1)
                    {
                        _currentPage++;
                    }
                }
            });
        }

        public override void Update(GameTime gameTime)
        {
            _backButton.Update(gameTime, Input);

            foreach (var control in _controls)
            {
                control.Update(gameTime, Input);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.SetRenderTarget(RenderTarget);
            // Clearing to black means any part of the render target not covered by the page
            // picture stays black.
            GraphicsDevice.Clear(Color.Black);

            // NonPremultiplied blending treats the alpha in the colours and textures as straight,
            // not premultiplied.
            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            // The picture is drawn unscaled from the top-left corner, at its texture's own size.
            SpriteBatch.Draw(Database.Textures[_pages[_currentPage]], Vector2.Zero, Color.White);
            _backButton.Draw(gameTime, SpriteBatch);

            foreach (var control in _controls)
            {
                control.Draw(gameTime, SpriteBatch);
            }

            // The counter is drawn last, after the picture and buttons, so it appears on top of
            // them.
            DrawPageNumber();
            SpriteBatch.End();

            // Flush runs only after SpriteBatch.End, once the whole page has been submitted.
            Flush(gameTime);
        }

        private void DrawPageNumber()
        {
            // For example, index 0 of four pages reads "1 / 4".
            var text = $"{_currentPage + 1} / {_pages.Length}";
            var y = 936;

            // A translucent black copy offset 2 pixels right and down acts as a shadow under the
            // light-blue text.
            SpriteBatch.DrawStringCentered(_smallFont, text, new Vector2(2, y + 2), Color.Black.WithOpacity(0.75f));
            SpriteBatch.DrawStringCentered(_smallFont, text, new Vector2(0, y), Color.LightBlue);
        }
        #endregion Methods
    }
}
