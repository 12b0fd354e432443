/*
 * Shows a victory message. Each frame, Draw clears the screen's render target to black, tiles a
 * faint stone texture across it, writes "You Win!" in red and hands the frame to Flush. Update
 * changes to the gameplay screen on a touch release, a Space key press, or a left-click release
 * anywhere in the virtual screen.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Input;
using ElysiumSkies.Common.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Screens
{
    public class CombatWonScreen : Screen
    {
        public override string Name => ScreenNames.CombatWon;

        /// <summary>
        /// Both assets are looked up in Database on every access, not stored in fields.
        /// </summary>
        private SpriteFont _font => Database.Fonts[FontNames.UserInterfaceFontSmall];
        private Texture2D _stoneTile => Database.Textures[TextureNames.StoneTile];

        public override void Update(GameTime gameTime)
        {
            // Any one of the three inputs is enough. The mouse rectangle spans the full virtual
            // resolution, so a click anywhere counts.
            if(Input.Touch.IsReleased() || Input.Keyboard.IsKeyPressed(Microsoft.Xna.Framework.Input.Keys.Space) || 
               Input.Mouse.IsReleased(MouseButtons.Left, new Rectangle(0, 0, Globals.VirtualWidth, Globals.VirtualHeight)))
            {
                // Return to gameplay screen
                ScreenManager.ChangeScreen(ScreenNames.Gameplay);
            }
        }
        
        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.SetRenderTarget(RenderTarget);
            GraphicsDevice.Clear(Color.Black);
            
            // Sprites are drawn in call order, so the text lands on top of the background tiles.
            SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            
            DrawBackground();
            
            // Draw victory message
            SpriteBatch.DrawString(_font, "You Win!", new Vector2(128, 128), Color.Red);
            
            SpriteBatch.End();
            
            Flush(gameTime);
        }
        
        private void DrawBackground()
        {
            // Draw floor tiles
            for (int y = 0; y < Height; y += _stoneTile.Height)
            {
                // Tiles step from the origin by the texture size. With a width of 100 and 32-pixel
                // tiles, x runs 0, 32, 64, 96, so the last column overhangs the edge.
                for (int x = 0; x < Width; x += _stoneTile.Width)
                {
                    SpriteBatch.Draw(_stoneTile, new Vector2(x, y), Color.White.WithOpacity(0.25f));
                }
            }
        }
    }
}
