/*
 * Builds the options menu, updates it each frame, and draws it. OnOpen creates every control and
 * must run before Update or Draw, because those methods use the fields it fills. Each slider,
 * checkbox and icon button reads its starting value from Globals or Database.AudioManager. When
 * changed, it writes the new value back to that shared state and calls SettingsSaveFile.Save at
 * once. Draw renders into the screen's RenderTarget over a tinted stone-tile background, and a row
 * of navigation buttons switches to the other menu screens.
 */
using System.Collections.Generic;
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ElysiumSkies.Screens;

namespace ElysiumSkies.Common.Screens.Menu
{
	public class OptionsMenuScreen : Screen
    {
		#region Fields

        /// <summary>
        /// These three controls live outside _controls, so Update and Draw must handle each of them
        /// by name.
        /// </summary>
        private Button _backButton;
        private IconButton _virtualControlSizeButton;
        private IconButton _virtualControlPositionButton;

        /// <summary>
        /// Every control in this list is updated and then drawn in the order it was added, so a
        /// later entry draws over an earlier one where they overlap.
        /// </summary>
        private List<UserInterfaceControl> _controls;
        /// <summary>
        /// The sliders are kept as fields because DrawControls places the BGM and SFX labels
        /// relative to their positions.
        /// </summary>
        private GemSlider _bgmSlider;
        private GemSlider _sfxSlider;
        private GemCheckBox _goreCheckBox;
        private GemCheckBox _classicNPCMovementCheckBox;

        #endregion
        #region Properties

        public override string Name => ScreenNames.Menu.Options;

        /// <summary>
        /// Each of these getters looks up Database on every access rather than caching the result.
        /// _font and _smallFont both resolve to the same font name.
        /// </summary>
        private Texture2D _stoneTile => Database.Textures[TextureNames.StoneTile];
        private SpriteFont _font => Database.Fonts[FontNames.UserInterfaceFontSmall];
        private SpriteFont _luminariFont => Database.Fonts[FontNames.LuminariSmall];
        private SpriteFont _smallFont => Database.Fonts[FontNames.UserInterfaceFontSmall];

        #endregion
        #region Screen Events

        /// <summary>
        /// Each call replaces the control list and rebuilds every control, so reopening the screen
        /// picks up the current Globals and audio volumes.
        /// </summary>
        public override void OnOpen()
        {
            _controls = new List<UserInterfaceControl>();

            var backButton = Database.Textures[TextureNames.BackButton];
            var bbPos = new Vector2(16, 16);
            _backButton = new Button(backButton, backButton, _font, bbPos)
            {
                HasShadow = true,
                OnClick = button =>
                {
                    ScreenManager.ChangeScreen(ScreenNames.Menu.Settings);
                }
            };

            // Both icon buttons share the same up and down textures.
            var vcUp = Database.Textures[TextureNames.BattleButtonUp];
            var vcDown = Database.Textures[TextureNames.BattleButtonDown];
            var vcSizePos = new Vector2(390, 976);
            // The Save icon is only a placeholder, because ChangeIcon below replaces it before the
            // first draw.
            _virtualControlSizeButton = new IconButton(vcUp, vcDown, IconNames.Save, _font, vcSizePos)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                OnClick = this.ChangeControlSize
            };

            // This default stays if the current size matches none of the three cases.
            var vcIcon = IconNames.MediumControl;
            
            // This mapping must match the one in ChangeControlSize, or the icon shown on open
            // would differ from the one shown after a click.
            switch (Globals.VirtualControlSize)
            {
                case VirtualControlSize.Normal: vcIcon = IconNames.MediumControl; break;
                case VirtualControlSize.Large: vcIcon = IconNames.LargeControl; break;
                case VirtualControlSize.Small: vcIcon = IconNames.SmallControl; break;
            }

            _virtualControlSizeButton.ChangeIcon(vcIcon);
            _virtualControlSizeButton.HalfSize();
            
            var vcPosPos = new Vector2(590, 976);
            _virtualControlPositionButton = new IconButton(vcUp, vcDown, IconNames.Save, _font, vcPosPos)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                OnClick = ChangeControlPosition,
            };

            // This default stays if the current position matches none of the three cases.
            var positionIcon = IconNames.Center;

            switch (Globals.VirtualControlPosition)
            {
                case VirtualControlPosition.Center: positionIcon = IconNames.Center; break;
                case VirtualControlPosition.Left: positionIcon = IconNames.LeftArrow; break;
                case VirtualControlPosition.Right: positionIcon = IconNames.RightArrow; break;
            }

            _virtualControlPositionButton.ChangeIcon(positionIcon);
            _virtualControlPositionButton.HalfSize();

            // The five navigation buttons sit at y 1088, spaced 141 pixels apart on x: 8, 149,
            // 290, 431 and 572.
            _controls.Add(
                new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Backpack)
                {
                    Position = new Vector2(8, 1088),
                    IconScale = 0.7f,
                    IconOffset = new Vector2(14, 12),
                    BackgroundColor = Color.MediumPurple,
                    OnClick = button =>
                    {
                        ScreenManager.ChangeScreen(ScreenNames.Menu.Inventory);
                    }
                }
            );

            _controls.Add(
                new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Map)
                {
                    Position = new Vector2(149, 1088),
                    IconScale = 0.7f,
                    IconOffset = new Vector2(14, 12),
                    BackgroundColor = Color.MediumPurple,
                    OnClick = button =>
                    {
                        ScreenManager.ChangeScreen(ScreenNames.Menu.Map);
                    }
                }
            );

            _controls.Add(
                new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.SpellBook)
                {
                    Position = new Vector2(290, 1088),
                    IconScale = 0.7f,
                    IconOffset = new Vector2(14, 12),
                    BackgroundColor = Color.MediumPurple,
                    OnClick = button =>
                    {
                        ScreenManager.ChangeScreen(ScreenNames.Menu.Magic);
                    }
                }
            );

            _controls.Add(
                new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Merit)
                {
                    Position = new Vector2(431, 1088),
                    IconScale = 0.7f,
                    IconOffset = new Vector2(14, 12),
                    BackgroundColor = Color.MediumPurple,
                    OnClick = button =>
                    {
                        ScreenManager.ChangeScreen(ScreenNames.Menu.Merits);
                    }
                }
            );

            // Only this button has IsToggled set. It leads to the Settings screen, which the back
            // button also returns to.
            _controls.Add(
                new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Settings)
                {
                    Position = new Vector2(572, 1088),
                    IconScale = 0.7f,
                    IconOffset = new Vector2(14, 12),
                    BackgroundColor = Color.MediumPurple,
                    IsToggled = true,
                    OnClick = button =>
                    {
                        ScreenManager.ChangeScreen(ScreenNames.Menu.Settings);
                    }
                }
            );
            
            // The slider works in whole percent. A BGMVolume of 0.755 gives (int)75.5, which is
            // 75. On change, 75 is divided by 100.0f to give 0.75, so any fraction below one
            // percent is lost.
            _bgmSlider = new GemSlider(GemProgressColor.Green, new Vector2(232, 192), 458)
            {
                Value = (int)(Database.AudioManager.BGMVolume * 100),
                OnChange = slider =>
                {
                    Database.AudioManager.BGMVolume = slider.Value / 100.0f;
                    // Saving runs on every change, so a drag that fires many OnChange events
                    // writes the file many times.
                    SettingsSaveFile.Save();
                }
            };

            _controls.Add(_bgmSlider);

            _sfxSlider = new GemSlider(GemProgressColor.Green, new Vector2(232, 256), 458)
            {
                Value = (int)(Database.AudioManager.SFXVolume * 100),
                OnChange = slider =>
                {
                    Database.AudioManager.SFXVolume = slider.Value / 100.0f;
                    // The sample sound plays after the new volume is set, so it is heard at the
                    // chosen level.
                    Database.AudioManager.PlaySoundEffect(SoundEffectNames.Cure01);
                    SettingsSaveFile.Save();
                }
            };

            _controls.Add(_sfxSlider);

            // The checkbox writes its value straight into Globals and saves at once, with no
            // confirm step.
            _goreCheckBox = new GemCheckBox(new Vector2(64, 384))
            {
                Value = Globals.Gore,
                Text = "Battle Gore",
                Color = Color.LightBlue,
                OnChange = checkBox =>
                {
                    Globals.Gore = checkBox.Value;

                    SettingsSaveFile.Save();
                }
            };

            _controls.Add(_goreCheckBox);
			
			_classicNPCMovementCheckBox = new GemCheckBox(new Vector2(64, 448))
            {
                Value = Globals.ClassicNPCMovement,
                Text = "Classic NPC Movement",
                Color = Color.LightBlue,
                OnChange = checkBox =>
                {
                    Globals.ClassicNPCMovement = checkBox.Value;

                    SettingsSaveFile.Save();
                }
            };

            _controls.Add(_classicNPCMovementCheckBox);
        }

        public override void Update(GameTime gameTime)
        {
            // The back button updates first and the two icon buttons last. A screen change fired
            // by an earlier control does not stop the later updates in this call.
            _backButton.Update(gameTime, Input);

            foreach (var control in _controls)
            {
                control.Update(gameTime, Input);
            }
            _virtualControlSizeButton.Update(gameTime, Input);
            _virtualControlPositionButton.Update(gameTime, Input);
        }

        public override void Draw(GameTime gameTime)
        {
            // Drawing goes to the screen's own render target, cleared to black each frame. Flush
            // after SpriteBatch.End then passes on the finished frame.
            GraphicsDevice.SetRenderTarget(RenderTarget);
            GraphicsDevice.Clear(Color.Black);

            // Immediate mode draws in call order, so the background comes first and the title
            // last, on top of everything.
            SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);

            DrawBackground();

            DrawControls(gameTime);
            DrawSettingsControls(gameTime);
            
            string title = "Options";
            Vector2 titleSize = _luminariFont.MeasureString(title);
            // This centers the title on the virtual width. With a VirtualWidth of 720 and a
            // measured title width of 200, titleX is 360 - 100 = 260.
            float titleX = Globals.VirtualWidth / 2.0f - titleSize.X / 2;
            int titleY = 16;
            // The shadow is the same text offset by 2 pixels in 75% opaque black, drawn before the
            // main text so it sits underneath.
            SpriteBatch.DrawString(_luminariFont, title, new Vector2(titleX + 2, titleY + 2), Color.Black.WithOpacity(0.75f));
            SpriteBatch.DrawString(_luminariFont, title, new Vector2(titleX, titleY), Color.LightBlue);

            SpriteBatch.End();

            Flush(gameTime);
        }

        #endregion

        /// <summary>
        /// Tiles are laid from (0,0) in steps of the tile size while x &lt; Width and y &lt;
        /// Height. If the size does not divide evenly, the last row and column run past the edge.
        /// Every tile is tinted with the time-of-day color.
        /// </summary>
        public void DrawBackground()
        {
            Color color = GetTimeOfDayColor();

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
            this._backButton.Draw(gameTime, this.SpriteBatch);

            foreach (var control in _controls)
            {
                control.Draw(gameTime, SpriteBatch);
            }
            
            // The labels sit 160 and 162 pixels left of their sliders and 10 pixels above them, so
            // moving a slider moves its label with it.
            SpriteBatch.DrawStringWithShadow(_luminariFont, "BGM", _bgmSlider.Position - new Vector2(160, 10), Color.LightBlue, Color.Black);
            SpriteBatch.DrawStringWithShadow(_luminariFont, "SFX", _sfxSlider.Position - new Vector2(162, 10), Color.LightBlue, Color.Black);
        }

        private void DrawSettingsControls(GameTime gameTime)
        {
            // The gap inside the string lines up "Size" and "Pos" roughly with the buttons at x
            // 390 and 590. The shadow copy is drawn 2 pixels down and right, first.
            SpriteBatch.DrawString(_smallFont, "Controls: Size         Pos", new Vector2(34, 986), Color.Black.WithOpacity(0.75f));
            SpriteBatch.DrawString(_smallFont, "Controls: Size         Pos", new Vector2(32, 984), Color.LightBlue);
            _virtualControlSizeButton.Draw(gameTime, SpriteBatch);
            _virtualControlPositionButton.Draw(gameTime, SpriteBatch);
        }

        /// <summary>
        /// Clicks cycle Normal to Large to Small and back to Normal. The icon is then worked out
        /// again from the new value. A value outside the three cases leaves the size unchanged and
        /// shows MediumControl.
        /// </summary>
        private void ChangeControlSize(IconButton button)
        {
            switch (Globals.VirtualControlSize)
            {
                case VirtualControlSize.Normal: Globals.VirtualControlSize = VirtualControlSize.Large; break;
                case VirtualControlSize.Large: Globals.VirtualControlSize = VirtualControlSize.Small; break;
                case VirtualControlSize.Small: Globals.VirtualControlSize = VirtualControlSize.Normal; break;
            }
            
            var vcIcon = IconNames.MediumControl;

            switch (Globals.VirtualControlSize)
            {
                case VirtualControlSize.Normal: vcIcon = IconNames.MediumControl; break;
                case VirtualControlSize.Large: vcIcon = IconNames.LargeControl; break;
                case VirtualControlSize.Small: vcIcon = IconNames.SmallControl; break;
            }

            button.ChangeIcon(vcIcon);
            
            SettingsSaveFile.Save();
        }

        /// <summary>
        /// Clicks cycle Left to Center to Right and back to Left. If the value matches no case, the
        /// position stays the same and the icon falls back to MediumControl.
        /// </summary>
        private void ChangeControlPosition(IconButton button)
        {
            switch (Globals.VirtualControlPosition)
            {
                case VirtualControlPosition.Left: Globals.VirtualControlPosition = VirtualControlPosition.Center; break;
                case VirtualControlPosition.Center: Globals.VirtualControlPosition = VirtualControlPosition.Right; break;
                case VirtualControlPosition.Right: Globals.VirtualControlPosition = VirtualControlPosition.Left; break;
            }
            
            var positionIcon = IconNames.MediumControl;

            switch (Globals.VirtualControlPosition)
            {
                case VirtualControlPosition.Left: positionIcon = IconNames.LeftArrow; break;
                case VirtualControlPosition.Center: positionIcon = IconNames.Center; break;
                case VirtualControlPosition.Right: positionIcon = IconNames.RightArrow; break;
            }

            // The icon is updated before the save, so the button shows the new state even if
            // saving fails.
            button.ChangeIcon(positionIcon);
            
            SettingsSaveFile.Save();
        }
	}
}
