/*
 * Builds and runs the settings page of the in-game menu. It shows a tiled stone background, a
 * parchment panel with the selected save's details, a back button, a row of tabs to the other menu
 * pages, and buttons to save, load, exit and open the options screen. OnOpen loads the settings
 * file and creates every control. Each frame, Update refreshes the Database, sets the save
 * button's toggle from whether a map is loaded, and passes input to all controls. Draw renders the
 * background, controls, save details and title into the render target before Flush, and the button
 * handlers act on Globals and then change screen.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Input;
using ElysiumSkies.Common.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElysiumSkies.Common.Screens.Menu
{
    public class SettingsMenuScreen : Screen
    {
        public override string Name => ElysiumSkies.Screens.ScreenNames.Menu.Settings;

        private Button _backButton;
        /// <summary>
        /// _controls holds every control except the back button, in the order they are updated and
        /// drawn; Update finds the save button in it by name each frame.
        /// </summary>
        private List<UserInterfaceControl> _controls;

        private Texture2D _stoneTile => Database.Textures[TextureNames.StoneTile];
        private SpriteFont _font => Database.Fonts[FontNames.UserInterfaceFontSmall];
        private SpriteFont _luminariFont => Database.Fonts[FontNames.LuminariSmall];

        #region Screen Events
        public override void OnOpen()
        {
            // The settings file is loaded before the controls are built, each time the screen
            // opens.
            SettingsSaveFile.Load();

            _controls = new List<UserInterfaceControl>();

            var texture = Database.Textures[TextureNames.BackButton];
            var buttonX = 16;
            var buttonY = 16;

            var position = new Vector2(buttonX, buttonY);

            // The back button leads to the stats page rather than to whichever screen came before.
            _backButton = new Button(texture, texture, _font, position)
            {
                HasShadow = true,
                OnClick = (button) =>
                {
                    ScreenManager.ChangeScreen(ElysiumSkies.Screens.ScreenNames.Menu.Stats);
                }
            };

            // The parchment panel spans 704 by 512 pixels from (32, 288) and lies behind the save
            // details, which start at y 320; it is added first so later controls draw over it.
            _controls.Add(new GemPanel(GemPanelType.Parchment, new Vector2(32, 288), new Vector2(704, 512)));

            // Five tab buttons run along y 1088 at x 8, 149, 290, 431 and 572, a step of 141
            // pixels, in this order: inventory, map, magic, merits, settings.
            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Backpack)
            {
                Position = new Vector2(8, 1088),
                IconScale = 0.7f,
                IconOffset = new Vector2(14, 12),
                BackgroundColor = Color.MediumPurple,
                OnClick = (button) =>
                {
                    ScreenManager.ChangeScreen(ElysiumSkies.Screens.ScreenNames.Menu.Inventory);
                }
            });

            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Map)
            {
                Position = new Vector2(149, 1088),
                IconScale = 0.7f,
                IconOffset = new Vector2(14, 12),
                BackgroundColor = Color.MediumPurple,
                OnClick = (button) =>
                {
                    ScreenManager.ChangeScreen(ElysiumSkies.Screens.ScreenNames.Menu.Map);
                }
            });

            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.SpellBook)
            {
                Position = new Vector2(290, 1088),
                IconScale = 0.7f,
                IconOffset = new Vector2(14, 12),
                BackgroundColor = Color.MediumPurple,
                OnClick = (button) =>
                {
                    ScreenManager.ChangeScreen(ElysiumSkies.Screens.ScreenNames.Menu.Magic);
                }
            });

            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Merit)
            {
                Position = new Vector2(431, 1088),
                IconScale = 0.7f,
                IconOffset = new Vector2(14, 12),
                BackgroundColor = Color.MediumPurple,
                OnClick = (button) =>
                {
                    ScreenManager.ChangeScreen(ElysiumSkies.Screens.ScreenNames.Menu.Merits);
                }
            });

            // The settings tab starts toggled to mark the current page; clicking it requests this
            // same screen again.
            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Settings)
            {
                Position = new Vector2(572, 1088),
                IconScale = 0.7f,
                IconOffset = new Vector2(14, 12),
                BackgroundColor = Color.MediumPurple,
                IsToggled = true,
                OnClick = (button) =>
                {
                    ScreenManager.ChangeScreen(ElysiumSkies.Screens.ScreenNames.Menu.Settings);
                }
            });

            // Only this control is given a Name, because Update looks it up with Single, which
            // throws if no control or more than one control has the name "btnSave".
            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Save)
            {
                Name = "btnSave",
                Position = new Vector2(32, 112),
                IconScale = 0.7f,
                IconOffset = new Vector2(14, 12),
                BackgroundColor = Color.Silver,
                OnClick = Save,
            });

            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Load)
            {
                Position = new Vector2(166, 112),
                IconScale = 0.7f,
                IconOffset = new Vector2(14, 12),
                BackgroundColor = Color.Silver,
                OnClick = Load,
            });

            // Exit sits at x 568 on the same row as save and load, leaving a gap after the load
            // button at x 166.
            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Exit)
            {
                Position = new Vector2(568, 112),
                IconScale = 0.7f,
                IconOffset = new Vector2(14, 12),
                BackgroundColor = Color.Silver,
                OnClick = Exit,
            });

            // This button opens the options screen; its "Options" label is drawn separately in
            // DrawButtons.
            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Settings)
            {
                Position = new Vector2(32, 896),
                IconScale = 0.7f,
                IconOffset = new Vector2(14, 12),
                BackgroundColor = Color.Silver,
                OnClick = (button) =>
                {
                    ScreenManager.ChangeScreen(ElysiumSkies.Screens.ScreenNames.Menu.Options);
                }
            });
        }
        #endregion

        #region Update Methods
        public override void Update(GameTime gameTime)
        {
            // Database.Update runs first each frame, ahead of the toggle check and the controls.
            Database.Update(gameTime);

            var saveButton = _controls.Single(x => x.Name == "btnSave").As<GemButton>();

            // The save button is toggled on only while a map is loaded.
            if (Globals.CurrentMap != null)
            {
                saveButton.ToggleOn(false);
            }
            else
            {
                saveButton.ToggleOff();
            }

            // The back button is not in _controls, so it is updated here and drawn on its own.
            _backButton.Update(gameTime, Input);

            foreach (var control in _controls)
            {
                control.Update(gameTime, Input);
            }
        }
        #endregion

        #region Draw Methods
        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.SetRenderTarget(RenderTarget);
            GraphicsDevice.Clear(Color.Black);

            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            // The call order sets the layering: background first, then controls, then the save
            // text over the parchment panel, then the title on top.
            DrawBackground();
            DrawButtons(gameTime);
            DrawSaveDetails();

            var text = "Settings";
            var measurement = _luminariFont.MeasureString(text);
            var x = (Globals.VirtualWidth / 2f) - (measurement.X / 2f);
            var y = 16;

            // The shadow is drawn first, 2 pixels down and to the right in 75% black, and the
            // light blue title is drawn over it.
            SpriteBatch.DrawString(_luminariFont, text,
                new Vector2(x + 2, y + 2), Color.Black.WithOpacity(0.75f));
            SpriteBatch.DrawString(_luminariFont, text,
                new Vector2(x, y), Color.LightBlue);

            SpriteBatch.End();

            Flush(gameTime);
        }

        public void DrawBackground()
        {
            // A single tint from GetTimeOfDayColor is applied to every tile this frame.
            var color = GetTimeOfDayColor();

            // Tiles start at 0 and step by the texture size while below Height and Width, so edge
            // tiles can extend past the screen; for example, a 100-wide tile over 720 pixels draws
            // 8 columns, the last at x 700.
            for (int y = 0; y < Height; y += _stoneTile.Height)
            {
                for (int x = 0; x < Width; x += _stoneTile.Width)
                {
                    SpriteBatch.Draw(_stoneTile, new Vector2(x, y), color);
                }
            }
        }

        private void DrawButtons(GameTime gameTime)
        {
            _backButton.Draw(gameTime, SpriteBatch);

            foreach (var control in _controls)
            {
                control.Draw(gameTime, SpriteBatch);
            }

            // This is the label for the options button at (32, 896), drawn after the controls so
            // it stays on top.
            SpriteBatch.DrawStringWithShadow(_luminariFont, "Options", new Vector2(244, 936), Color.LightBlue, Color.Black);
        }

        private void DrawSaveDetails()
        {
            // Globals.SelectedSaveFile is read on every draw, so the details follow whichever save
            // is currently selected.
            var saveFile = Globals.SelectedSaveFile;

            SpriteBatch.DrawStringWithShadow(_font, saveFile.PlayerName, new Vector2(64, 320), Color.Blue, Color.Black);

            var color = Color.Blue;
            // The value column starts 32 pixels past the width of "Level: " measured from x 64;
            // Level and XP share the value row at y 520, HP and MP the one at y 584, and the XP
            // and MP labels sit 160 pixels right and 10 down from those positions.
            var xpPosition = new Vector2(64 + _font.MeasureString("Level: ").X + 32, 520);
            var hpPosition = new Vector2(64 + _font.MeasureString("Level: ").X + 32, 584);
            var regionPosition = new Vector2(64 + _font.MeasureString("Level: ").X + 32, 672);

            SpriteBatch.DrawStringWithShadow(_font, "Saved Time: ", new Vector2(64, 392), color, Color.Black);
            SpriteBatch.DrawStringWithShadow(_font, "Current Time: ", new Vector2(64, 456), color, Color.Black);
            SpriteBatch.DrawStringWithShadow(_font, "Level: ", new Vector2(64, 516), color, Color.Black);
            SpriteBatch.DrawStringWithShadow(_font, "HP: ", new Vector2(64, 580), color, Color.Black);
            SpriteBatch.DrawStringWithShadow(_font, "XP: ", xpPosition + new Vector2(160, 10), color, Color.Black);
            SpriteBatch.DrawStringWithShadow(_font, "MP: ", hpPosition + new Vector2(160, 10), color, Color.Black);
            SpriteBatch.DrawStringWithShadow(_font, "Region: ", new Vector2(64, 672), color, Color.Black);

            // Labels above are drawn in blue and values from here on in black; null save fields
            // are drawn as empty strings.
            color = Color.Black;

            SpriteBatch.DrawStringAlignedRight(_font, saveFile.Timestamp ?? "", new Vector2(64, 392), 672, color, Color.Black);
            // The backslashes make the colons literal in the custom format, which gives the
            // running time as hours, minutes and seconds.
            SpriteBatch.DrawStringAlignedRight(_font, string.Format(@"{0:hh\:mm\:ss}", Globals.RunningTime), new Vector2(64, 456), 672, color, Color.Black);
            SpriteBatch.DrawStringWithShadow(_font, saveFile.Level ?? "", xpPosition, color, Color.Black);
            SpriteBatch.DrawStringWithShadow(_font, saveFile.HP ?? "", hpPosition, color, Color.Black);
            SpriteBatch.DrawStringAlignedRight(_font, saveFile.Experience ?? "", xpPosition, 672, color, Color.Black);
            SpriteBatch.DrawStringAlignedRight(_font, saveFile.MP ?? "", hpPosition, 672, color, Color.Black);
            // The region value is the fixed text "Procia" and is not read from the save.
            SpriteBatch.DrawStringWithShadow(_font, "Procia", regionPosition, color, Color.Black);
        }
        #endregion

        #region Button Events
        /// <summary>
        /// The clicked button argument is not used by any of the three handlers.
        /// </summary>
        private void Save(GemButton button)
        {
            Globals.Save();

            ScreenManager.ChangeScreen(ElysiumSkies.Screens.ScreenNames.Gameplay);
        }

        private void Load(GemButton button)
        {
            // Load replaces Globals.Player with one built from the selected save before going to
            // gameplay.
            Globals.Player = new Common.Data.Objects.Player(Globals.SelectedSaveFile);

            ScreenManager.ChangeScreen(ElysiumSkies.Screens.ScreenNames.Gameplay);
        }

        private void Exit(GemButton button)
        {
            // Exit goes to the title screen without calling Globals.Save.
            ScreenManager.ChangeScreen(ElysiumSkies.Screens.ScreenNames.Title);
        }
        #endregion
    }
}
