/*
 * Shows four save slots and an autosave entry as buttons over a dim stone background, and lets the
 * player pick one to resume. OnOpen checks and loads the save data, then builds the buttons. Each
 * click goes through OnButtonClick with a 1-based slot number, or -1 for the autosave. An entry
 * with no player name shakes the screen instead of loading. Otherwise the save file and slot are
 * stored on Globals and the gameplay screen opens. DrawButtons rewrites every label from SaveFiles
 * on each frame, so the text follows the loaded data rather than the values set in OnOpen.
 */
using ElysiumSkies.Common;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Screens;
using ElysiumSkies.Common.UI;
using ElysiumSkies.Data;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Screens
{
    public class ContinueQuestScreen : Screen
    {
        private Button _backButton;
        private GemButton _file1Button;
        private GemButton _file2Button;
        private GemButton _file3Button;
        private GemButton _file4Button;
        private GemButton _autosaveButton;

        public override string Name => ScreenNames.ContinueQuest;
        private SpriteFont _font => Database.Fonts[FontNames.UserInterfaceFont];
        private Texture2D _stoneTile => Database.Textures[TextureNames.StoneTile];
        private SpriteFont _luminariFont => Database.Fonts[FontNames.Luminari];
        private SpriteFont _luminariMedFont => Database.Fonts[FontNames.LuminariMedium];

        public override void OnOpen()
        {
            // The save data must be checked and loaded before the first Update or Draw, because
            // DrawButtons and OnButtonClick index SaveFiles.Saves[0] to [3] and read
            // SaveFiles.Autosave.
            SaveFiles.Verify();
            SaveFiles.Load();

            var texture = Database.Textures[TextureNames.BackButton];
            var x = 16;
            var y = 16;
            var position = new Vector2(x, y);
            // Both texture arguments are the same back-arrow texture. Clicking returns to the
            // title screen without touching WorldState or Globals.
            _backButton = new Button(texture, texture, _font, position)
            {
                HasShadow = true,
                OnClick = button => ScreenManager.ChangeScreen(ScreenNames.Title)
            };

            texture = Database.Textures[TextureNames.ButtonUp];
            // Centers the first slot horizontally and puts its middle at a quarter of the screen
            // height, using the ButtonUp texture's size even though the GemButton gets its own
            // 384x96 Size. For example, with Width 1080 and a 384-wide texture, x = 540 - 192 =
            // 348.
            x = Width / 2 - texture.Width / 2;
            y = Height / 4 - texture.Height / 2;

            position = new Vector2(x, y);
            // "New Quest" is only the starting label, since DrawButtons overwrites Text every
            // frame. The click passes the 1-based slot, so this button maps to Saves[0].
            _file1Button = new GemButton(GemButtonColor.White, GemButtonType.Large, string.Empty)
            {
                Position = position, Size = new Vector2(384, 96),
                ZIndex = 1, Text = "New Quest", BackgroundColor = Color.Purple,
                OnClick = btn => OnButtonClick(1)
            };

            // Slots are stacked 176 pixels apart, which leaves 80 pixels between the 96-high
            // buttons.
            position += new Vector2(0, 176);

            _file2Button = new GemButton(GemButtonColor.White, GemButtonType.Large, string.Empty)
            {
                Position = position, Size = new Vector2(384, 96),
                ZIndex = 1, Text = "New Quest", BackgroundColor = Color.Purple,
                OnClick = btn => OnButtonClick(2)
            };

            position += new Vector2(0, 176);

            _file3Button = new GemButton(GemButtonColor.White, GemButtonType.Large, string.Empty)
            {
                Position = position,
                Size = new Vector2(384, 96),
                ZIndex = 1, Text = "New Quest", BackgroundColor = Color.Purple,
                OnClick = btn => OnButtonClick(3)
            };

            position += new Vector2(0, 176);

            _file4Button = new GemButton(GemButtonColor.White, GemButtonType.Large, string.Empty)
            {
                Position = position,
                Size = new Vector2(384, 96),
                ZIndex = 1, Text = "New Quest", BackgroundColor = Color.Purple,
                OnClick = btn => OnButtonClick(4)
            };

            // The larger 272-pixel step sets the autosave entry apart from the four slots.
            position += new Vector2(0, 272);
            _autosaveButton = new GemButton(GemButtonColor.White, GemButtonType.Large, string.Empty)
            {
                Position = position,
                Size = new Vector2(384, 96),
                ZIndex = 1, Text = "Autosave", BackgroundColor = Color.MediumVioletRed,
                OnClick = btn => OnButtonClick(-1)
            };
        }

        private void OnButtonClick(int slot)
        {
            // The reset runs before the empty-slot check, so even a click that ends in a shake has
            // already reset WorldState.
            WorldState.Reset();

            var saveFile = default(SaveFile);
            if (slot != -1)
            {
                // Button numbers are 1-based, so slot 3 reads Saves[2].
                saveFile = SaveFiles.Saves[slot - 1];
            }
            else
            {
                saveFile = SaveFiles.Autosave;
                // The autosave carries its own slot number, so gameplay never sees -1. An autosave
                // whose Slot is 2 resumes with SelectedSaveSlot set to 2.
                slot = saveFile.Slot;
            }

            // A null or empty player name marks an unused entry. Choosing one shakes the screen
            // and leaves Globals and the current screen unchanged.
            if (string.IsNullOrEmpty(saveFile.PlayerName))
            {
                Shake();
                return;
            }
            // Both globals are set before the screen change, so they are in place when the
            // gameplay screen takes over.
            Globals.SelectedSaveFile = saveFile;
            Globals.SelectedSaveSlot = slot;
            ScreenManager.ChangeScreen(ScreenNames.Gameplay);
        }

        public override void Update(GameTime gameTime)
        {
            _file1Button.Update(gameTime, Input);
            _file2Button.Update(gameTime, Input);
            _file3Button.Update(gameTime, Input);
            _file4Button.Update(gameTime, Input);
            _autosaveButton.Update(gameTime, Input);
            _backButton.Update(gameTime, Input);
        }

        public override void Draw(GameTime gameTime)
        {
            // Everything is drawn into this screen's RenderTarget after clearing it to black.
            // Flush is called only after the batch ends.
            GraphicsDevice.SetRenderTarget(RenderTarget);
            GraphicsDevice.Clear(Color.Black);

            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            // With deferred sorting, draw order is layer order: background at the bottom, then
            // buttons, then the header on top.
            DrawBackground();
            DrawButtons(gameTime);
            DrawHeader();

            SpriteBatch.End();

            Flush(gameTime);
        }

        private void DrawBackground()
        {
            var color = Color.White.WithOpacity(0.25f);

            // Tiles start at 0 and step by the tile size until they pass Height and Width, so the
            // last row and column may overhang the edge. At 25% opacity over black, the stone
            // appears dim.
            for (var j = 0; j < Height; j += _stoneTile.Height)
            {
                for (var i = 0; i < Width; i += _stoneTile.Width)
                {
                    SpriteBatch.Draw(_stoneTile, new Vector2(i, j), color);
                }
            }
        }

        private void DrawButtons(GameTime gameTime)
        {
            // An empty name shows "New Quest"; otherwise the button shows the player name. The
            // autosave label is wrapped in asterisks, so a name of Kai appears as "* Kai *".
            _file1Button.Text = string.IsNullOrEmpty(SaveFiles.Saves[0].PlayerName) ? "New Quest" : SaveFiles.Saves[0].PlayerName;
            _file2Button.Text = string.IsNullOrEmpty(SaveFiles.Saves[1].PlayerName) ? "New Quest" : SaveFiles.Saves[1].PlayerName;
            _file3Button.Text = string.IsNullOrEmpty(SaveFiles.Saves[2].PlayerName) ? "New Quest" : SaveFiles.Saves[2].PlayerName;
            _file4Button.Text = string.IsNullOrEmpty(SaveFiles.Saves[3].PlayerName) ? "New Quest" : SaveFiles.Saves[3].PlayerName;
            _autosaveButton.Text = string.IsNullOrEmpty(SaveFiles.Autosave.PlayerName) ? "Autosave" : $"* {SaveFiles.Autosave.PlayerName} *";
            _file1Button.Draw(gameTime, SpriteBatch);
            _file2Button.Draw(gameTime, SpriteBatch);
            _file3Button.Draw(gameTime, SpriteBatch);
            _file4Button.Draw(gameTime, SpriteBatch);
            _autosaveButton.Draw(gameTime, SpriteBatch);
            _backButton.Draw(gameTime, SpriteBatch);
        }

        private void DrawHeader()
        {
            var text = "Resume Quest";
            var size = _luminariFont.MeasureString(text);
            // The title is centered on Globals.VirtualWidth, not on the Width used to place the
            // buttons.
            var x = Globals.VirtualWidth / 2f - size.X / 2;
            var y = 16;

            // A 75%-black copy offset 2 pixels down and right is drawn first, so the light blue
            // text sits on its shadow.
            SpriteBatch.DrawString(_luminariFont, text, new Vector2(x + 2, y + 2), Color.Black.WithOpacity(0.75f));
            SpriteBatch.DrawString(_luminariFont, text, new Vector2(x, y), Color.LightBlue);

            text = "Autosave";
            size = _luminariMedFont.MeasureString(text);
            x = Globals.VirtualWidth / 2f - size.X / 2;
            // The "Autosave" caption sits at a fixed y of 932, independent of where the autosave
            // button was placed.
            y = 932;

            SpriteBatch.DrawString(_luminariMedFont, text, new Vector2(x + 2, y + 2), Color.Black.WithOpacity(0.75f));
            SpriteBatch.DrawString(_luminariMedFont, text, new Vector2(x, y), Color.LightBlue);
        }
    }
}
