/*
 * Edits audio volume and the gore flag, and offers delete buttons for save slots and an
 * art-gallery reset. OnOpen loads the settings and builds the controls into _controls, and each
 * value change writes the settings back straight away through SettingsSaveFile.Save. The delete
 * and reset buttons open a MessageScreen prompt with two handlers: a cancel handler that only
 * closes the prompt, and a confirm handler that closes it and then deletes. The back button lives
 * outside _controls, so Update and Draw handle it separately; the labels drawn beside the sliders
 * are positioned from the sliders' own positions.
 */
using System;
using System.Collections.Generic;
using ElysiumSkies.Common;
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.UI;
using ElysiumSkies.Data;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Screens
{
    public class SettingsScreen : Common.Screens.Screen
    {
        public override string Name { get { return ScreenNames.Settings; } }

        Button _backButton;
        GemSlider _bgmSlider;
        GemSlider _sfxSlider;
        GemCheckBox _goreCheckBox;
        /// <summary>
        /// This list holds every control except the back button; Update and DrawControls walk it in
        /// the order the controls were added.
        /// </summary>
        List<UserInterfaceControl> _controls = new List<UserInterfaceControl>();

        SpriteFont _font { get { return Database.Fonts[FontNames.UserInterfaceFont]; } }
        Texture2D _stoneTile { get { return Database.Textures[TextureNames.StoneTile]; } }
        SpriteFont _smallFont { get { return Database.Fonts[FontNames.UserInterfaceFontSmall]; } }
        SpriteFont _luminariFont { get { return Database.Fonts[FontNames.LuminariSmall]; } }
        int _selectedSlot;

        public override void OnOpen()
        {
            // Clearing the list first keeps a reopened screen from adding a second set of
            // controls.
            _controls.Clear();
            // Settings are loaded before the controls read their starting values from
            // Database.AudioManager and Globals.Gore.
            SettingsSaveFile.Load();

            var backButtonTexture = Database.Textures[TextureNames.BackButton];
            var xOffset = 16;
            var yOffset = 16;
            var position = new Vector2(xOffset, yOffset);
            // On click, the back button switches to the title screen and then saves the settings.
            _backButton = new Button(backButtonTexture, backButtonTexture, _font, position)
            {
                HasShadow = true,
                OnClick = btn =>
                {
                    ScreenManager.ChangeScreen(ScreenNames.Title);
                    SettingsSaveFile.Save();
                }
            };

            // Volumes are floats that the slider shows as whole percentages; the cast truncates,
            // so a BGMVolume of 0.555 shows as 55, and moving the slider to 55 stores 0.55.
            _bgmSlider = new GemSlider(GemProgressColor.Green, new Vector2(232, 192), 458)
            {
                Value = (int)(Database.AudioManager.BGMVolume * 100),
                OnChange = (GemSlider s) =>
                {
                    Database.AudioManager.BGMVolume = (float)s.Value / 100.0f;
                    SettingsSaveFile.Save();
                }
            };
            _controls.Add(_bgmSlider);

            _sfxSlider = new GemSlider(GemProgressColor.Green, new Vector2(232, 256), 458)
            {
                 Value = (int)(Database.AudioManager.SFXVolume * 100),
                 OnChange = (GemSlider s) =>
                 {
                     Database.AudioManager.SFXVolume = (float)s.Value / 100.0f;
                     // A sample sound is played after the new volume is set, so it plays at that
                     // level.
                     Database.AudioManager.PlaySoundEffect(SoundEffectNames.Cure01);
                     SettingsSaveFile.Save();
                 }
            };
            _controls.Add(_sfxSlider);

            // The checkbox starts from Globals.Gore and writes its value straight back to it on
            // each change.
            _goreCheckBox = new GemCheckBox(new Vector2(192, 384))
            {
                Value = Globals.Gore,
                Text = "Battle Gore",
                Color = Color.LightBlue,
                OnChange = (GemCheckBox cb) =>
                {
                    Globals.Gore = cb.Value;
                    SettingsSaveFile.Save();
                }
            };
            _controls.Add(_goreCheckBox);

            // Leading spaces and \r\n breaks lay out the prompt's lines by hand.
            var deleteMessage = "Are you sure you\r\n   want to delete\r\n       this save?";
            // Five slot buttons sit in a row at y 1024, starting at x 8 and stepping 141 px, so
            // their x values are 8, 149, 290, 431 and 572.
            _controls.Add(new GemButton(GemButtonColor.Red, GemButtonType.Small, UIIcons.DestroySave)
            {
                Position = new Vector2(8, 1024),
                Text = "1",
                TextColor = Color.White,
                OnClick = (GemButton b) =>
                {
                    // Each button also passes its slot number as the last OpenScreen argument, and
                    // DeleteSaveSlot reads the slot from its args.
                    _selectedSlot = 1;
                    ScreenManager.OpenScreen(ScreenNames.MessageScreen, 
                        deleteMessage,
                        IconNames.Cancel,
                        IconNames.Check,
                        new Action<object>(CancelDeleteSlot),
                        new Action<object>(DeleteSaveSlot),
                        1);
                }
            });
            _controls.Add(new GemButton(GemButtonColor.Red, GemButtonType.Small, UIIcons.DestroySave)
            {
                Position = new Vector2(149, 1024),
                Text = "2",
                TextColor = Color.White,
                OnClick = (GemButton b) =>
                {
                    _selectedSlot = 2;
                    ScreenManager.OpenScreen(ScreenNames.MessageScreen,
                        deleteMessage,
                        IconNames.Cancel,
                        IconNames.Check,
                        new Action<object>(CancelDeleteSlot),
                        new Action<object>(DeleteSaveSlot),
                        2);
                }
            });
            _controls.Add(new GemButton(GemButtonColor.Red, GemButtonType.Small, UIIcons.DestroySave)
            {
                Position = new Vector2(290, 1024),
                Text = "3",
                TextColor = Color.White,
                OnClick = (GemButton b) =>
                {
                    _selectedSlot = 3;
                    ScreenManager.OpenScreen(ScreenNames.MessageScreen,
                        deleteMessage,
                        IconNames.Cancel,
                        IconNames.Check,
                        new Action<object>(CancelDeleteSlot),
                        new Action<object>(DeleteSaveSlot),
                        3);
                }
            });
            _controls.Add(new GemButton(GemButtonColor.Red, GemButtonType.Small, UIIcons.DestroySave)
            {
                Position = new Vector2(431, 1024),
                Text = "4",
                TextColor = Color.White,
                OnClick = (GemButton b) =>
                {
                    _selectedSlot = 4;
                    ScreenManager.OpenScreen(ScreenNames.MessageScreen,
                        deleteMessage,
                        IconNames.Cancel,
                        IconNames.Check,
                        new Action<object>(CancelDeleteSlot),
                        new Action<object>(DeleteSaveSlot),
                        4);
                }
            });
            _controls.Add(new GemButton(GemButtonColor.Red, GemButtonType.Small, UIIcons.DestroySave)
            {
                Position = new Vector2(572, 1024),
                Text = "5",
                TextColor = Color.White,
                OnClick = (GemButton b) =>
                {
                    _selectedSlot = 5;
                    ScreenManager.OpenScreen(ScreenNames.MessageScreen,
                        deleteMessage,
                        IconNames.Cancel,
                        IconNames.Check,
                        new Action<object>(CancelDeleteSlot),
                        new Action<object>(DeleteSaveSlot),
                        5);
                }
            });

            var artMessage = " Are you sure you\r\n     want to reset\r\n  the Art Gallery?";
            // The gallery prompt is opened with no trailing argument, and ResetArtGallery ignores
            // its args.
            _controls.Add(new GemButton(GemButtonColor.Red, GemButtonType.Small, UIIcons.DestroyGallery)
            {
                Position = new Vector2(290, 752),
                OnClick = (GemButton b) =>
                {
                    ScreenManager.OpenScreen(ScreenNames.MessageScreen,
                        artMessage,
                        IconNames.Cancel,
                        IconNames.Check,
                        new Action<object>(CancelArtGalleryReset),
                        new Action<object>(ResetArtGallery));
                }
            });
        }

        void CancelDeleteSlot(object args)
        {
            ScreenManager.CloseScreen();
        }

        /// <summary>
        /// The prompt is closed before the save is deleted, and then a sound plays to confirm the
        /// deletion.
        /// </summary>
        void DeleteSaveSlot(object args)
        {
            ScreenManager.CloseScreen();
            // Convert.ToInt32 requires args to be convertible to a number, such as the boxed slot
            // int that the delete buttons supply.
            SaveFiles.Delete(Convert.ToInt32(args));
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Fire01);
        }

        void CancelArtGalleryReset(object args)
        {
            ScreenManager.CloseScreen();
        }

        /// <summary>
        /// The reset only runs from the prompt's confirm handler, after the prompt has been closed.
        /// </summary>
        void ResetArtGallery(object args)
        {
            ScreenManager.CloseScreen();
            ArtGallerySaveFile.Delete();
        }

        public override void Update(GameTime gameTime)
        {
            // The back button is updated before the listed controls.
            _backButton.Update(gameTime, Input);

            foreach(var control in _controls)
            {
                control.Update(gameTime, Input);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.SetRenderTarget(RenderTarget);
            GraphicsDevice.Clear(Color.Black);

            // Deferred sorting layers the drawing in call order, so the background is at the
            // bottom and the slider labels from DrawText are on top.
            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            DrawBackground();
            DrawHeader();
            DrawBackButton(gameTime);
            DrawControls(gameTime);
            DrawText(gameTime);
            SpriteBatch.End();
            Flush(gameTime);
        }

        void DrawBackground()
        {
            for (int y = 0; y < Height; y += _stoneTile.Height)
            {
                for (int x = 0; x < Width; x += _stoneTile.Width)
                {
                    SpriteBatch.Draw(_stoneTile, new Vector2(x, y), Color.White.WithOpacity(0.25f));
                }
            }
        }

        void DrawHeader()
        {
            var text = "Settings";

            var size = _luminariFont.MeasureString(text);
            var xOffset = (Globals.VirtualWidth / 2) - (size.X / 2);
            var yOffset = 16;

            SpriteBatch.DrawString(_luminariFont, text, new Vector2(xOffset + 2, yOffset + 2), Color.Black.WithOpacity(0.75f));
            SpriteBatch.DrawString(_luminariFont, text, new Vector2(xOffset, yOffset), Color.LightBlue);
        }

        void DrawBackButton(GameTime gameTime)
        {
            _backButton.Draw(gameTime, SpriteBatch);
        }

        void DrawControls(GameTime gameTime)
        {
            foreach(var control in _controls)
            {
                control.Draw(gameTime, SpriteBatch);
            }
        }

        void DrawText(GameTime gameTime)
        {
            // The labels sit 160 px left of and 10 px above each slider, with the shadow a further
            // 2 px up and to the left; the BGM slider at (232,192) puts its label at (72,182) and
            // the shadow at (70,180).
            SpriteBatch.DrawString(_luminariFont, "BGM", _bgmSlider.Position - new Vector2(162, 12), Color.Black.WithOpacity(0.75f));
            SpriteBatch.DrawString(_luminariFont, "BGM", _bgmSlider.Position - new Vector2(160, 10), Color.LightBlue);

            SpriteBatch.DrawString(_luminariFont, "SFX", _sfxSlider.Position - new Vector2(162, 12), Color.Black.WithOpacity(0.75f));
            SpriteBatch.DrawString(_luminariFont, "SFX", _sfxSlider.Position - new Vector2(160, 10), Color.LightBlue);

            // The section headings get a 50% shadow 2 px down and right, and each heading sits
            // above its buttons: 928 above the slot row at 1024, and 672 above the gallery button
            // at 752.
            SpriteBatch.DrawStringCentered(_luminariFont, "Delete Save Game", new Vector2(2, 930), Color.Black.WithOpacity(0.5f));
            SpriteBatch.DrawStringCentered(_luminariFont, "Delete Save Game", new Vector2(0, 928), Color.Red);

            SpriteBatch.DrawStringCentered(_luminariFont, "Reset Art Gallery", new Vector2(2, 674), Color.Black.WithOpacity(0.5f));
            SpriteBatch.DrawStringCentered(_luminariFont, "Reset Art Gallery", new Vector2(0, 672), Color.Red);
        }
    }
}
