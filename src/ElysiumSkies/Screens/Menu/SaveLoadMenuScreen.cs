/*
 * Builds a menu screen with a back button and five icon buttons along the bottom, each of which
 * switches to another screen when clicked. OnOpen creates every button and must run before Update
 * or Draw, which call each button field directly. Drawing happens in a single Immediate sprite
 * batch over a dimmed stone-tile background.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Screens;
using ElysiumSkies.Common.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Screens.Menu
{
    public class SaveLoadMenuScreen : Screen
    {
        private Texture2D _stoneTile => Database.Textures[TextureNames.StoneTile];
        private SpriteFont _font => Database.Fonts[FontNames.UserInterfaceFontSmall];

        /// <summary>
        /// The buttons are separate fields rather than a list. Adding one means editing OnOpen,
        /// Update and DrawButtons together.
        /// </summary>
        private Button _backButton;
        private IconButton _inventoryButton;
        private IconButton _mapButton;
        private IconButton _statsButton;
        private IconButton _meritsButton;
        private IconButton _exitButton;

        public override string Name => ScreenNames.Menu.SaveLoad;

        public override void OnOpen()
        {
            var buttonTexture = Database.Textures[TextureNames.BackButton];
            var x = 16;
            var y = 16;
            var position = new Vector2(x, y);

            // Back returns to the Gameplay screen.
            _backButton = new Button(buttonTexture, buttonTexture, _font, position)
            {
                HasShadow = true,
                OnClick = button => { ScreenManager.ChangeScreen(ScreenNames.Gameplay); }
            };

            // All five icon buttons share the battle button up and down textures, so their spacing
            // below follows this texture's width.
            var iconButtonUp = Database.Textures[TextureNames.BattleButtonUp];
            var iconButtonDown = Database.Textures[TextureNames.BattleButtonDown];

            x = 32;
            y = 1088;
            position = new Vector2(x, y);

            _inventoryButton = new IconButton(iconButtonUp, iconButtonDown, IconNames.Chest01, _font, position, false)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                OnClick = button => { ScreenManager.ChangeScreen(ScreenNames.Menu.Inventory); }
            };

            // Each button is placed one texture width plus an 8-pixel gap to the right of the
            // previous one, starting at x = 32. For a 120-pixel texture the buttons land at x =
            // 32, 160, 288, 416 and 544.
            x = 32 + (iconButtonUp.Width + 8);
            y = 1088;
            position = new Vector2(x, y);

            _mapButton = new IconButton(iconButtonUp, iconButtonDown, IconNames.Map2, _font, position, false)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                OnClick = button => { ScreenManager.ChangeScreen(ScreenNames.Menu.Map); }
            };

            x = 32 + (iconButtonUp.Width + 8) + (iconButtonUp.Width + 8);
            y = 1088;
            position = new Vector2(x, y);

            _statsButton = new IconButton(iconButtonUp, iconButtonDown, IconNames.Buff08, _font, position, false)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                OnClick = button => { ScreenManager.ChangeScreen(ScreenNames.Menu.Stats); }
            };

            x = 32 + (iconButtonUp.Width + 8) + ((iconButtonUp.Width + 8) * 2);
            y = 1088;
            position = new Vector2(x, y);

            _meritsButton = new IconButton(iconButtonUp, iconButtonDown, IconNames.Scroll02, _font, position, false)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                OnClick = button => { ScreenManager.ChangeScreen(ScreenNames.Menu.Merits); }
            };

            // The fifth button sits at 32 + 4 × (width + 8).
            x = 32 + (iconButtonUp.Width + 8) + ((iconButtonUp.Width + 8) * 3);
            y = 1088;
            position = new Vector2(x, y);

            // This button leaves the menu for the Title screen.
            _exitButton = new IconButton(iconButtonUp, iconButtonDown, IconNames.Magic05, _font, position, false)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                OnClick = button => { ScreenManager.ChangeScreen(ScreenNames.Title); }
            };
        }

        public override void Update(GameTime gameTime)
        {
            // Buttons are updated in the same order they are drawn, back button first.
            _backButton.Update(gameTime, Input);

            _inventoryButton.Update(gameTime, Input);
            _mapButton.Update(gameTime, Input);
            _statsButton.Update(gameTime, Input);
            _meritsButton.Update(gameTime, Input);
            _exitButton.Update(gameTime, Input);
        }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.SetRenderTarget(RenderTarget);
            GraphicsDevice.Clear(Color.Black);

            // One Immediate batch covers both the background and the buttons, and it is ended
            // before Flush.
            SpriteBatch.Begin(
                    SpriteSortMode.Immediate,
                    BlendState.NonPremultiplied);

            DrawBackground();
            DrawButtons(gameTime);

            SpriteBatch.End();

            Flush(gameTime);
        }

        public void DrawBackground()
        {
            // Tiles drawn at half opacity over the black clear come out darker than the texture
            // itself.
            var color = Color.White.WithOpacity(0.5f);

            // Tiles are drawn from the origin until they pass Height and Width, so the last row
            // and column may be cut off.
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
            // The back button is drawn after the background tiles, so it appears on top of them.
            _backButton.Draw(gameTime, SpriteBatch);

            _inventoryButton.Draw(gameTime, SpriteBatch);
            _mapButton.Draw(gameTime, SpriteBatch);
            _statsButton.Draw(gameTime, SpriteBatch);
            _meritsButton.Draw(gameTime, SpriteBatch);
            _exitButton.Draw(gameTime, SpriteBatch);
        }
    }
}
