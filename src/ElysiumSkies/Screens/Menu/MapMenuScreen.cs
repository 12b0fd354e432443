/*
 * Shows the world map as a menu page: Update gathers touch, mouse and keyboard input to pan a view
 * window and to zoom, clamps the window, and places the player marker, and Draw renders the map
 * from that state. Draw first paints the known regions into Database.MapMask and only then draws
 * the cartography map and the masked map through the same source window. The masked map and the
 * marker are placed using the same Position. Buttons change _scale, and the tab row switches to
 * the other menu screens.
 */
using System.Collections.Generic;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Input;
using ElysiumSkies.Common.Screens;
using ElysiumSkies.Common.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ElysiumSkies.Screens.Menu
{
    public class MapMenuScreen : Screen
    {
        /// <summary>
        /// These expression-bodied properties look up Database on every access, so each read
        /// returns whatever the Database tables hold at that moment.
        /// </summary>
        private Texture2D _stoneTile => Database.Textures[TextureNames.StoneTile];
        private Texture2D _cartMap => Database.Textures[TextureNames.MapCartography];
        private Texture2D _map => Database.Textures[TextureNames.Map];
        /// <summary>
        /// Filled in OnOpen; the entry at each index is drawn when the KnownRegions entry at the
        /// same index is true.
        /// </summary>
        private List<Texture2D> _regionTextures;
        private SpriteFont _font => Database.Fonts[FontNames.UserInterfaceFontSmall];
        private Texture2D _mapMarker => Database.Textures[TextureNames.MapMarker];
        private SpriteFont _luminariFont => Database.Fonts[FontNames.Luminari];

        private Texture2D _whitePixel => Database.Textures[TextureNames.OnePixel];
        private Effect _shader => Database.Shaders[ShaderNames.MapMask];

        private Button _backButton;
        private IconButton _zoomInButton;
        private IconButton _zoomOutButton;
        private IconButton _resetZoomButton;

        private List<UserInterfaceControl> _controls;

        /// <summary>
        /// Pixels added to Position per Update call while a WASD key is held; it does not depend on
        /// gameTime.
        /// </summary>
        private float _moveSpeed = 8;
        /// <summary>
        /// Multiplies the size of the source window in DrawMap: 1 samples one screen's worth of
        /// map, 1.2 samples 20% more and so shows it smaller.
        /// </summary>
        private float _scale = 1;
        private float _scaleIncrement = 0.1f;
        private bool _isDragging;
        private Vector2 _lastPosition;
        /// <summary>
        /// Top-left of the source window in map pixels; Update keeps X in 0 to 1280 and Y in 0 to
        /// 448.
        /// </summary>
        public Vector2 Position { get; set; }
        public Vector2 MapMarkerPosition { get; set; }

        public override string Name => ScreenNames.Menu.Map;

        public override void OnOpen()
        {
            // Only Position is reset here; _scale is not touched, so the zoom level stays as it
            // was.
            Position = new Vector2(0, 0);

            _controls = new List<UserInterfaceControl>();
            _regionTextures = new List<Texture2D>
            {
                Database.Textures[TextureNames.Region001],
                Database.Textures[TextureNames.Region002],
                Database.Textures[TextureNames.Region003],
                Database.Textures[TextureNames.Region004]
            };

            var backButtonUp = Database.Textures[TextureNames.BackButton];
            // Both states use the same texture, so the back button looks the same when pressed.
            var backButtonDown = Database.Textures[TextureNames.BackButton];

            int x;
            int y;
            x = 16;
            y = 16;
            var position = new Vector2(x: x, y: y);

            _backButton = new Button(backButtonUp, backButtonDown, _font, position)
            {
                HasShadow = true,
                OnClick = button =>
                {
                    ScreenManager.ChangeScreen(ScreenNames.Menu.Stats);
                }
            };

            var zoomButtonTexture = Database.Textures[TextureNames.BattleButtonUp];
            var zoomButtonDownTexture = Database.Textures[TextureNames.BattleButtonDown];
            // The three zoom buttons share x 654 and are stacked 96 pixels apart, at y 784, 880
            // and 976.
            x = 654;
            y = 784;
            position = new Vector2(x: x, y: y);

            _zoomInButton = new IconButton(zoomButtonTexture, zoomButtonDownTexture,
                IconNames.ZoomIn,
                _font,
                position: position,
                useCustomOffset: false)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                OnClick = ZoomIn
            };

            _zoomInButton.HalfSize();

            x = 654;
            y = 880;
            position = new Vector2(x: x, y: y);

            _resetZoomButton = new IconButton(zoomButtonTexture, zoomButtonDownTexture,
                IconNames.ZoomReset,
                _font,
                position: position,
                useCustomOffset: false)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                OnClick = ResetZoom
            };

            _resetZoomButton.HalfSize();

            x = 654;
            y = 976;
            position = new Vector2(x: x, y: y);

            _zoomOutButton = new IconButton(zoomButtonTexture, zoomButtonDownTexture,
                IconNames.ZoomOut,
                _font,
                position: position,
                useCustomOffset: false)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                OnClick = ZoomOut
            };

            _zoomOutButton.HalfSize();
            // Tab row of five gem buttons at y 1088, spaced 141 pixels apart starting at x 8.
            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Backpack)
            {
                Position = new Vector2(8, 1088),
                IconScale = 0.7f,
                IconOffset = new Vector2(14, 12),
                BackgroundColor = Color.MediumPurple,
                OnClick = (button) =>
                {
                    ScreenManager.ChangeScreen(ScreenNames.Menu.Inventory);
                }
            });

            // IsToggled marks this tab as the current screen; clicking it still calls ChangeScreen
            // for the map screen.
            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Map)
            {
                Position = new Vector2(149, 1088),
                IconScale = 0.7f,
                IconOffset = new Vector2(14, 12),
                BackgroundColor = Color.MediumPurple,
                IsToggled = true,
                OnClick = (button) => { ScreenManager.ChangeScreen(ScreenNames.Menu.Map); }
            });

            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.SpellBook)
            {
                Position = new Vector2(290, 1088),
                IconScale = 0.7f,
                IconOffset = new Vector2(14, 12),
                BackgroundColor = Color.MediumPurple,
                OnClick = (button) => { ScreenManager.ChangeScreen(ScreenNames.Menu.Magic); }
            });

            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Merit)
            {
                Position = new Vector2(431, 1088),
                IconScale = 0.7f,
                IconOffset = new Vector2(14, 12),
                BackgroundColor = Color.MediumPurple,
                OnClick = (button) => { ScreenManager.ChangeScreen(ScreenNames.Menu.Merits); }
            });

            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Settings)
            {
                Position = new Vector2(572, 1088),
                IconScale = 0.7f,
                IconOffset = new Vector2(14, 12),
                BackgroundColor = Color.MediumPurple,
                OnClick = (button) => { ScreenManager.ChangeScreen(ScreenNames.Menu.Settings); }
            });
        }

        private void ZoomIn(IconButton button)
        {
            // Zooming in shrinks the sampled window, down to one step of _scaleIncrement, so the
            // source width never reaches zero.
            _scale = System.Math.Max(_scaleIncrement, _scale - _scaleIncrement);
        }

        /// <summary>
        /// Restores the one-to-one window, but not Position.
        /// </summary>
        private void ResetZoom(IconButton button)
        {
            _scale = 1;
        }

        /// <summary>
        /// No upper limit here: each click widens the source window by another tenth of the screen
        /// size.
        /// </summary>
        private void ZoomOut(IconButton button)
        {
            _scale += _scaleIncrement;
        }

        public override void Update(GameTime gameTime)
        {
            Database.Update(gameTime);
            // Whole virtual screen, passed to the mouse checks below as the area they test.
            var resolution = new Rectangle(0, 0, Globals.VirtualWidth, Globals.VirtualHeight);
            _backButton.Update(gameTime, Input);

            foreach (var control in _controls)
            {
                control.Update(gameTime, Input);
            }

            _zoomInButton.Update(gameTime, Input);
            _resetZoomButton.Update(gameTime, Input);
            _zoomOutButton.Update(gameTime, Input);

            // A drag starts on any touch press, including one that also lands on a button updated
            // above.
            if (!_isDragging && Input.Touch.IsPressed())
            {
                _isDragging = true;
                _lastPosition = Input.Touch.Position;
            }

            if (_isDragging && Input.Touch.IsHeld())
            {
                // The finger's movement is subtracted, so moving it 10 pixels right moves the
                // window 10 pixels left and the map appears to follow the finger.
                Position -= Input.Touch.Position - _lastPosition;
                _lastPosition = Input.Touch.Position;
            }

            if (_isDragging && Input.Touch.IsReleased())
            {
                _isDragging = false;
            }

            // The mouse uses IsHeld rather than a press test to start, so a held button starts a
            // drag on the first frame it is seen.
            if (!_isDragging && Input.Mouse.IsHeld(MouseButtons.Left, resolution))
            {
                _isDragging = true;
                _lastPosition = Input.Mouse.Position;
            }

            // On the frame the drag starts, _lastPosition equals the current position, so this
            // step moves Position by zero.
            if (_isDragging && Input.Mouse.IsHeld(MouseButtons.Left, resolution))
            {
                Position -= Input.Mouse.Position - _lastPosition;
                _lastPosition = Input.Mouse.Position;
            }

            if (_isDragging && Input.Mouse.IsReleased(MouseButtons.Left, resolution))
            {
                _isDragging = false;
            }

            // Keys can combine, so W and D together move 8 pixels up and 8 right in one call.
            if (Input.Keyboard.IsKeyHeld(Keys.W))
            {
                Position += new Vector2(0, -_moveSpeed);
            }

            if (Input.Keyboard.IsKeyHeld(Keys.S))
            {
                Position += new Vector2(0, _moveSpeed);
            }

            if (Input.Keyboard.IsKeyHeld(Keys.A))
            {
                Position += new Vector2(-_moveSpeed, 0);
            }

            if (Input.Keyboard.IsKeyHeld(Keys.D))
            {
                Position += new Vector2(_moveSpeed, 0);
            }

            // Clamping runs after every input source has moved Position, so a drag and a key press
            // in one frame are limited together.
            var x = Position.X;
            var y = Position.Y;

            if (Position.X > 1280)
            {
                x = 1280;
            }

            if (Position.Y > 448)
            {
                y = 448;
            }

            if (Position.X < 0)
            {
                x = 0;
            }

            if (Position.Y < 0)
            {
                y = 0;
            }

            Position = new Vector2(x: x, y: y);

            var playerPosition = Globals.Player.Position;
            // Integer division of the map size by 128: a 2600-pixel-wide map gives sizeX 20, so
            // each player unit becomes 20 map pixels.
            var sizeX = _map.Width / 128;
            var sizeY = _map.Height / 128;

            // Converts the player's position to map pixels, lifts it by the marker height plus
            // 128, then subtracts Position to get screen coordinates. With sizeX 20, player X 10
            // and Position.X 50, the marker x is 200 - 50 = 150.
            MapMarkerPosition =
                new Vector2(
                        x: playerPosition.X * sizeX,
                        y: playerPosition.Y * sizeY - _mapMarker.Height - 128)
                    - Position;
        }

        public override void Draw(GameTime gameTime)
        {
            // Must run before DrawMap, which hands Database.MapMask to the shader; it also leaves
            // the mask as the render target, so RenderTarget is set back next.
            RenderMask();

            GraphicsDevice.SetRenderTarget(RenderTarget);
            // Each step opens and closes its own batch, so each later step draws over the earlier
            // ones: background, map, buttons, tabs, then marker and title.
            DrawBackground();
            DrawMap();
            DrawButtons(gameTime);
            DrawControls(gameTime);

            SpriteBatch.Begin(sortMode: SpriteSortMode.BackToFront, blendState: BlendState.NonPremultiplied);
            SpriteBatch.Draw(_mapMarker, MapMarkerPosition, Color.White);
            var name = "Procia";
            var nameSize = _luminariFont.MeasureString(name);
            // Centres the title: on a 720-wide screen a 200-wide name starts at 360 - 100 = 260.
            var x = Globals.VirtualWidth / 2f - nameSize.X / 2;
            var y = 16;
            // Shadow copy 2 pixels down-right at 75% opacity, drawn before the light blue text.
            SpriteBatch.DrawString(_luminariFont, name, new Vector2(x + 2, y + 2), Color.Black.WithOpacity(0.75f));
            SpriteBatch.DrawString(_luminariFont, name, new Vector2(x, y), Color.LightBlue);
            SpriteBatch.End();

            Flush(gameTime);
        }

        private void RenderMask()
        {
            GraphicsDevice.SetRenderTarget(Database.MapMask);
            // Clears the mask to black, then covers the map's full size with white before the
            // region textures are drawn over it.
            GraphicsDevice.Clear(Color.Black);
            SpriteBatch.Begin(sortMode: SpriteSortMode.Deferred, blendState: BlendState.AlphaBlend);
            SpriteBatch.Draw(_whitePixel, new Rectangle(0, 0, _map.Width, _map.Height), Color.White);

            var index = 0;
            // Pairs flags with textures by position, so every true entry must have a texture at
            // the same index in _regionTextures.
            foreach (var value in Database.KnownRegions)
            {
                if (value) SpriteBatch.Draw(_regionTextures[index], Vector2.Zero, Color.White);
                index++;
            }

            SpriteBatch.End();
        }

        public void DrawBackground()
        {
            SpriteBatch.Begin(sortMode: SpriteSortMode.BackToFront, blendState: BlendState.NonPremultiplied);
            var color = Color.White.WithOpacity(0.5f);
            // Steps by the tile size from 0 while below Width and Height, so the last row and
            // column may run past the screen edge.
            for (var y = 0; y < Height; y += _stoneTile.Height)
            {
                for (var x = 0; x < Width; x += _stoneTile.Width)
                {
                    SpriteBatch.Draw(_stoneTile, position: new Vector2(x, y), color: color);
                }
            }

            SpriteBatch.End();
        }

        private void DrawMap()
        {
            SpriteBatch.Begin(sortMode: SpriteSortMode.Deferred, blendState: BlendState.AlphaBlend);
            // The same destination and source rectangles are used for both passes, so the masked
            // map lines up exactly with the cartography map beneath it.
            var destinationRectangle = new Rectangle(0, 0, Globals.VirtualWidth, Globals.VirtualHeight);
            // With _scale 1.2 on a 720 by 1280 screen the window is 864 by 1536 map pixels,
            // squeezed into the screen.
            var sourceRectangle = new Rectangle((int)Position.X, (int)Position.Y,
                (int)(Globals.VirtualWidth * _scale),
                (int)(Globals.VirtualHeight * _scale));

            SpriteBatch.Draw(_cartMap, destinationRectangle, sourceRectangle, Color.White);
            SpriteBatch.End();

            // Set before the shaded batch begins so the effect reads the mask drawn by RenderMask
            // this frame.
            _shader.Parameters["MaskTexture"].SetValue(Database.MapMask);

            // The second pass draws _map through the MapMask shader with the mask as a parameter,
            // on top of the plain cartography pass.
            SpriteBatch.Begin(sortMode: SpriteSortMode.Deferred, blendState: BlendState.NonPremultiplied, null, null,
                null, _shader);
            SpriteBatch.Draw(_map, destinationRectangle, sourceRectangle, Color.White);
            SpriteBatch.End();
        }

        private void DrawButtons(GameTime gameTime)
        {
            // Only the back and zoom buttons; the tab row is drawn in its own batch by
            // DrawControls.
            SpriteBatch.Begin(sortMode: SpriteSortMode.BackToFront, blendState: BlendState.NonPremultiplied);

            _backButton.Draw(gameTime, SpriteBatch);
            _zoomInButton.Draw(gameTime, SpriteBatch);
            _resetZoomButton.Draw(gameTime, SpriteBatch);
            _zoomOutButton.Draw(gameTime, SpriteBatch);

            SpriteBatch.End();
        }

        private void DrawControls(GameTime gameTime)
        {
            SpriteBatch.Begin(sortMode: SpriteSortMode.BackToFront, blendState: BlendState.NonPremultiplied);
            foreach (var control in _controls)
            {
                control.Draw(gameTime, SpriteBatch);
            }

            SpriteBatch.End();
        }
    }
}
