/*
 * Shows four save-slot buttons and a back button, and turns a chosen slot into character creation,
 * asking for confirmation first when that slot already holds a save. OnOpen verifies and loads the
 * save files, then builds the buttons. Update runs input on each button. Draw tiles a stone
 * background, then draws the buttons and the header. Each frame, DrawButtons relabels the buttons
 * from SaveFiles.Saves. A slot click goes through OnButtonClick, which records the slot in
 * Globals.SelectedSaveSlot and then either opens the NewCharacter screen or opens an overwrite
 * prompt on the MessageScreen.
 */
using System;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.UI;
using ElysiumSkies.Data;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ElysiumSkies.Screens
{
    public class NewQuestScreen : Common.Screens.Screen
    {
        public override string Name { get { return ScreenNames.NewQuest; } }

        /// <summary>
        /// These stay null until OnOpen runs, so Update and Draw depend on OnOpen having been
        /// called first.
        /// </summary>
        Button _backButton;
        GemButton _file1Button;
        GemButton _file2Button;
        GemButton _file3Button;
        GemButton _file4Button;

        /// <summary>
        /// These properties look up Database on every access instead of keeping a cached reference.
        /// </summary>
        SpriteFont _font { get { return Database.Fonts[FontNames.UserInterfaceFont]; } }
        Texture2D _stoneTile { get { return Database.Textures[TextureNames.StoneTile]; } }
        SpriteFont _luminariFont { get { return Database.Fonts[FontNames.Luminari]; } }

        public override void OnOpen()
        {
            // Save data is verified and loaded before the buttons are built and before DrawButtons
            // reads SaveFiles.Saves.
            SaveFiles.Verify();
            SaveFiles.Load();

            var backButtonTexture = Database.Textures[TextureNames.BackButton];
            var xOffset = 16;
            var yOffset = 16;
            var position = new Vector2(xOffset, yOffset);
            // The back button gets the same texture for both of its texture arguments, and
            // clicking it replaces this screen with the title screen.
            _backButton = new Button(backButtonTexture, backButtonTexture, _font, position)
            {
                HasShadow = true,
                OnClick = btn =>
                {
                    ScreenManager.ChangeScreen(ScreenNames.Title);
                }
            };

            var buttonTexture = Database.Textures[TextureNames.ButtonUp];
            // This centres a box as wide as the ButtonUp texture and places it a quarter of the
            // way down the screen, using integer division; for example, Width 720 and a 360-wide
            // texture give x = 360 - 180 = 180.
            xOffset = (Width / 2) - (buttonTexture.Width / 2);
            yOffset = (Height / 4) - (buttonTexture.Height / 2);

            // The first button sits 44 px below that point, and each later button is 176 px lower,
            // which is its 96 px height plus an 80 px gap.
            position = new Vector2(xOffset, yOffset + 44);

            _file1Button = new GemButton(GemButtonColor.White, GemButtonType.Large)
            {
                Position = position,
                Size = new Vector2(384, 96),
                ZIndex = 1,
                Text = "New Quest",
                BackgroundColor = Color.Purple,
                OnClick = (GemButton btn) =>
                {
                    // Slot numbers here start at 1, but DrawButtons reads this button's label from
                    // SaveFiles.Saves[0], so button N pairs slot N with Saves[N-1].
                    OnButtonClick(1);
                }
            };

            position += new Vector2(0, 176);
            _file2Button = new GemButton(GemButtonColor.White, GemButtonType.Large)
            {
                Position = position,
                Size = new Vector2(384, 96),
                ZIndex = 1,
                Text = "New Quest",
                BackgroundColor = Color.Purple,
                OnClick = (GemButton btn) =>
                {
                    OnButtonClick(2);
                }
            };

            position += new Vector2(0, 176);
            _file3Button = new GemButton(GemButtonColor.White, GemButtonType.Large)
            {
                Position = position,
                Size = new Vector2(384, 96),
                ZIndex = 1,
                Text = "New Quest",
                BackgroundColor = Color.Purple,
                OnClick = (GemButton btn) =>
                {
                    OnButtonClick(3);
                }
            };

            position += new Vector2(0, 176);
            _file4Button = new GemButton(GemButtonColor.White, GemButtonType.Large)
            {
                Position = position,
                Size = new Vector2(384, 96),
                ZIndex = 1,
                Text = "New Quest",
                BackgroundColor = Color.Purple,
                OnClick = (GemButton btn) =>
                {
                    OnButtonClick(4);
                }
            };
        }

        void OnButtonClick(int slot)
        {
            // The slot is recorded before the empty check, so it stays set even when the player
            // cancels the overwrite prompt.
            Globals.SelectedSaveSlot = slot;
            // An empty slot goes straight to character creation, with the slot passed along; an
            // occupied slot asks before overwriting.
            if (SaveFiles.IsEmpty(slot))
            {
                ScreenManager.OpenScreen(ScreenNames.NewCharacter, slot);
            }
            else
            {
                // The first action only closes the prompt; the second closes it and then opens
                // character creation for the same slot, which the lambda captures.
                ScreenManager.OpenScreen(ScreenNames.MessageScreen,
                    " Would you like to\r\noverwrite this save?",
                    IconNames.Cancel, IconNames.Check,
                    new Action<object>((object args) =>
                    {
                        ScreenManager.CloseScreen();
                    }),
                    new Action<object>((object args) =>
                    {
                        ScreenManager.CloseScreen();
                        ScreenManager.OpenScreen(ScreenNames.NewCharacter, slot);
                    }));
            }
        }

        public override void Update(GameTime gameTime)
        {
            // All five buttons get input every frame, and the back button is updated last.
            _file1Button.Update(gameTime, Input);
            _file2Button.Update(gameTime, Input);
            _file3Button.Update(gameTime, Input);
            _file4Button.Update(gameTime, Input);
            _backButton.Update(gameTime, Input);
        }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.SetRenderTarget(RenderTarget);
            GraphicsDevice.Clear(Color.Black);

            // Deferred sorting draws in call order, so the background is drawn first and the
            // header, drawn last, sits on top.
            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            DrawBackground();
            DrawButtons(gameTime);
            DrawHeader();
            SpriteBatch.End();
            Flush(gameTime);
        }

        void DrawBackground()
        {
            // Tiles start at 0 and repeat until they pass Width and Height, so the last tile may
            // run past the edge; with Width 720 and a 64 px tile, x runs 0, 64, …, 704, which is
            // 12 tiles.
            for (int y = 0; y < Height; y += _stoneTile.Height)
            {
                for (int x = 0; x < Width; x += _stoneTile.Width)
                {
                    SpriteBatch.Draw(_stoneTile, new Vector2(x, y), Color.White.WithOpacity(0.25f));
                }
            }
        }

        void DrawButtons(GameTime gameTime)
        {
            // Labels are rebuilt every frame from the save data, so a null or empty PlayerName
            // shows "New Quest" and any other name shows as the button text.
            if (string.IsNullOrEmpty(SaveFiles.Saves[0].PlayerName))
            {
                _file1Button.Text = "New Quest";
            }
            else
            {
                _file1Button.Text = SaveFiles.Saves[0].PlayerName;
            }

            if (string.IsNullOrEmpty(SaveFiles.Saves[1].PlayerName))
            {
                _file2Button.Text = "New Quest";
            }
            else
            {
                _file2Button.Text = SaveFiles.Saves[1].PlayerName;
            }

            if (string.IsNullOrEmpty(SaveFiles.Saves[2].PlayerName))
            {
                _file3Button.Text = "New Quest";
            }
            else
            {
                _file3Button.Text = SaveFiles.Saves[2].PlayerName;
            }

            if (string.IsNullOrEmpty(SaveFiles.Saves[3].PlayerName))
            {
                _file4Button.Text = "New Quest";
            }
            else
            {
                _file4Button.Text = SaveFiles.Saves[3].PlayerName;
            }

            // The buttons are drawn after their labels are set in this same call, so the text
            // shown always matches the current save data.
            _file1Button.Draw(gameTime, SpriteBatch);
            _file2Button.Draw(gameTime, SpriteBatch);
            _file3Button.Draw(gameTime, SpriteBatch);
            _file4Button.Draw(gameTime, SpriteBatch);
            _backButton.Draw(gameTime, SpriteBatch);
        }

        void DrawHeader()
        {
            var text = "New Quest";

            var size = _luminariFont.MeasureString(text);
            // The header is centred on Globals.VirtualWidth, not on this screen's Width.
            var xOffset = (Globals.VirtualWidth / 2) - (size.X / 2);
            var yOffset = 16;

            // A 75% black copy is drawn 2 px down and right first, so the light blue text drawn
            // next lands over it as a drop shadow.
            SpriteBatch.DrawString(_luminariFont, text, new Vector2(xOffset + 2, yOffset + 2), Color.Black.WithOpacity(0.75f));
            SpriteBatch.DrawString(_luminariFont, text, new Vector2(xOffset, yOffset), Color.LightBlue);
        }
    }
}
