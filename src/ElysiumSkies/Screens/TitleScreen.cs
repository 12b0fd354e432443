/*
 * Runs the title menu: cloud layers scroll upward, a colour tint swings between blue and red, and
 * five buttons each open another screen. OnOpen clears Globals.Player, starts the title song and
 * lays out the buttons. It must run before Update or Draw, which use those button fields. Update
 * moves the button state, both cloud offsets and the tint colour. Draw layers the picture in three
 * SpriteBatch passes, so the tint only darkens the clouds and never the logo, buttons or text.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.FX;
using ElysiumSkies.Common.Screens;
using ElysiumSkies.Common.UI;

namespace ElysiumSkies.Screens
{

    public class TitleScreen : Screen
    {
        public override string Name => ScreenNames.Title;

        private SpriteFont _smallFont => Database.Fonts[FontNames.UserInterfaceFontSmall];
        private Texture2D _title => Database.Textures[TextureNames.Title];
        private Texture2D _backgroundClouds => Database.Textures[TextureNames.BackgroundClouds];
        private Texture2D _titleLight => Database.Textures[TextureNames.TitleLight];
        /// <summary>
        /// The two cloud offsets are kept one texture height apart, so the copies tile with no gap
        /// as they scroll.
        /// </summary>
        private Vector2 _backgroundOffset;
        private Vector2 _backgroundOffset2;
        private GemButton _newQuestButton;
        private GemButton _continueQuestButton;
        private GemButton _aboutButton;
        private GemButton _settingsButton;
        private GemButton _artGalleryButton;
        private Texture2D _onePixel => Database.Textures[TextureNames.OnePixel];
        private readonly Color _startColor = new Color(0, 148, 255);
        private readonly Color _endColor = new Color(183, 0, 0);
        private Color _overlayColor;
        /// <summary>
        /// Milliseconds into the tint cycle; it rises to 5000 and falls back to 0 as _dir flips
        /// between 1 and -1.
        /// </summary>
        private double _elapsed = 0;
        private int _dir = 1;

        public override void OnOpen()
        {
            Globals.Player = null;
            Database.AudioManager.PlaySong(SongNames.Music.TitleScreen, true);
                _backgroundOffset = new Vector2(0, 0);
            // The second copy starts directly below the first.
            _backgroundOffset2 = new Vector2(0, _backgroundClouds.Height);

            var buttonTexture = Database.Textures[TextureNames.ButtonUp];
            // Centres the button horizontally (integer division).
            var buttonX = Width / 2 - buttonTexture.Width / 2;
            // Example: with Height 1920 and a 96-pixel-high texture, 1920 - 48 - 840 - 72 = 960,
            // so New Quest sits at y 1024.
            var buttonY = (Height - buttonTexture.Height / 2) - ((Height / 4f) * 1.75f) - 72;
            var buttonPos = new Vector2(buttonX, buttonY + 64);

            _newQuestButton = new GemButton(GemButtonColor.White, GemButtonType.Large)
            {
                Position = buttonPos,
                Size = new Vector2(384, 96),
                ZIndex = 1,
                Text = "New Quest",
                BackgroundColor = Color.Purple,
                OnClick = (btn) =>
                {
                    ScreenManager.ChangeScreen(ScreenNames.NewQuest);
                }
            };

            // Buttons in the column are 176 pixels apart: New Quest, Resume Quest, then About.
            buttonPos += new Vector2(0, 176);

            _continueQuestButton = new GemButton(GemButtonColor.White, GemButtonType.Large)
            {
                Position = buttonPos,
                Size = new Vector2(384, 96),
                Text = "Resume Quest",
                BackgroundColor = Color.Purple,
                OnClick = (btn) =>
                {
                    ScreenManager.ChangeScreen(ScreenNames.ContinueQuest);
                }
            };

            buttonPos += new Vector2(0, 176);


            _aboutButton = new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.About)
            {
                Position = buttonPos,
                IconScale = 0.7f,
                IconOffset = new Vector2(14, 12),
                BackgroundColor = Color.MediumPurple,
                OnClick = (button) =>
                {
                    ScreenManager.ChangeScreen(ScreenNames.About);
                }
            };

            // The art gallery and settings buttons use fixed positions and do not follow the
            // Height-based column above.
            buttonPos = new Vector2(288, 992);

            _artGalleryButton = new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.ArtGallery)
            {
                Position = buttonPos,
                IconScale = 0.7f,
                IconOffset = new Vector2(14, 12),
                BackgroundColor = Color.MediumPurple,
                OnClick = (button) =>
                {
                    ScreenManager.ChangeScreen(ScreenNames.ArtGalleryScreen);
                }
            };

            buttonPos = new Vector2(480, 992);

            _settingsButton = new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Settings)
            {
                Position = buttonPos,
                IconScale = 0.7f,
                IconOffset = new Vector2(14, 12),
                BackgroundColor = Color.MediumPurple,
                OnClick = (button) =>
                {
                    ScreenManager.ChangeScreen(ScreenNames.Settings);
                }
            };
        }

        public override void Update(GameTime gameTime)
        {
            _newQuestButton.Update(gameTime, Input);
            _continueQuestButton.Update(gameTime, Input);
            _aboutButton.Update(gameTime, Input);
            _settingsButton.Update(gameTime, Input);
            _artGalleryButton.Update(gameTime, Input);

            // Scrolls 2 pixels per Update call; the step is not scaled by elapsed time.
            _backgroundOffset += new Vector2(0, -2);
            _backgroundOffset2 += new Vector2(0, -2);

            // When a copy has moved fully above the top, it jumps below the other. Example with a
            // 1000-pixel texture: the offset goes from -1000 to -1002 and resets to 998, while the
            // other copy is at -2, so the two stay 1000 apart.
            if (_backgroundOffset.Y < _backgroundClouds.Height * -1)
            {
                _backgroundOffset = new Vector2(0, _backgroundClouds.Height - 2);
            }

            if (_backgroundOffset2.Y < _backgroundClouds.Height * -1)
            {
                _backgroundOffset2 = new Vector2(0, _backgroundClouds.Height - 2);
            }

            if (_dir == 1)
            {
                _elapsed += gameTime.ElapsedGameTime.TotalMilliseconds;
            }

            if (_dir == -1)
            {
                _elapsed -= gameTime.ElapsedGameTime.TotalMilliseconds;
            }

            // Amount is _elapsed/5000. At 2500 ms the tint is halfway between the blue start and
            // the red end, and one full swing there and back takes about 10 s.
            _overlayColor = Color.Lerp(_startColor, _endColor, (float)_elapsed / 5000);

            // The flip is checked after the colour is computed, so _elapsed can step slightly past
            // 5000 or below 0 for one update.
            if (_elapsed >= 5000)
            {
                _dir = -1;
            }

            if (_elapsed < 0)
            {
                _dir = 1;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.SetRenderTarget(RenderTarget);
            GraphicsDevice.Clear(Color.Black);
            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            DrawClouds();
            SpriteBatch.End();

            

            // The multiply pass tints what is already in the target (the clouds) with
            // _overlayColor. The non-multiplied pass after it draws everything else untinted on
            // top, so this order must be kept.
            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendStateEx.Multiply);
            DrawLighting();
            SpriteBatch.End();

            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            DrawBackground();
            DrawLogo();
            DrawButtons(gameTime);
            DrawCopyright();
            SpriteBatch.End();
            Flush(gameTime);
        }

        private void DrawLogo()
        {
            SpriteBatch.Draw(_title, Vector2.Zero, Color.White);
        }

        private void DrawClouds()
        {
            SpriteBatch.Draw(_backgroundClouds, Vector2.Zero + _backgroundOffset, Color.White);
            SpriteBatch.Draw(_backgroundClouds, Vector2.Zero + _backgroundOffset2, Color.White);
        }

        private void DrawLighting()
        {
            SpriteBatch.Draw(_onePixel, new Rectangle(0, 0, Globals.VirtualWidth, Globals.VirtualHeight), _overlayColor);
        }

        private void DrawBackground()
        {
            // Title light is drawn at 90% opacity over the tinted clouds.
            SpriteBatch.Draw(_titleLight, Vector2.Zero, Color.White.WithOpacity(0.9f));
        }

        private void DrawButtons(GameTime gameTime)
        {
            _newQuestButton.Draw(gameTime, SpriteBatch);
            _continueQuestButton.Draw(gameTime, SpriteBatch);
            _aboutButton.Draw(gameTime, SpriteBatch);
            _settingsButton.Draw(gameTime, SpriteBatch);
            _artGalleryButton.Draw(gameTime, SpriteBatch);
        }

        private void DrawCopyright()
        {
            var text = "©2019 Bluecrest Games";
            var color = new Color(168, 47, 166);

            int y = Globals.VirtualHeight - 64;

            // Each line is drawn three times: white 1 pixel up, black 6 pixels down as a shadow,
            // then the main colour at y, so the coloured text sits between two edges.
            SpriteBatch.DrawStringCentered(_smallFont, text, new Vector2(0, y - 1), Color.White);
            SpriteBatch.DrawStringCentered(_smallFont, text, new Vector2(0, y + 6), Color.Black);
            SpriteBatch.DrawStringCentered(_smallFont, text, new Vector2(0, y), color);

            // The version string uses the same three layers, 64 pixels higher.
            SpriteBatch.DrawStringCentered(_smallFont, Globals.Version, new Vector2(0, y - 1 - 64), Color.White);
            SpriteBatch.DrawStringCentered(_smallFont, Globals.Version, new Vector2(0, y + 6 - 64), Color.Black);
            SpriteBatch.DrawStringCentered(_smallFont, Globals.Version, new Vector2(0, y - 64), color);
        }
    }
}
