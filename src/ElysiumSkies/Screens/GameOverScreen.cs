/*
 * Shows a game-over message. Draw clears the screen's render target to black, tiles a faint stone
 * texture, writes "Game Over" in red and hands the frame to Flush. Update returns to the title
 * screen on a touch release or a left mouse press anywhere in the virtual screen.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Input;
using ElysiumSkies.Common.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Screens
{
    public class GameOverScreen : Screen
    {
        public override string Name => ScreenNames.GameOver;

        private SpriteFont _font => Database.Fonts[FontNames.UserInterfaceFontSmall];
        private Texture2D _stoneTile => Database.Textures[TextureNames.StoneTile];

        public override void Update(GameTime gameTime)
        {
            // Either input alone leads to the title screen; they are checked separately rather
            // than in one condition.
            if (Input.Touch.IsReleased())
            {
                ScreenManager.ChangeScreen(ScreenNames.Title);
            }

            // This check fires on the press of the left button, not its release, over the whole
            // virtual-resolution rectangle.
            if(Input.Mouse.IsPressed(MouseButtons.Left, new Rectangle(0, 0, Globals.VirtualWidth, Globals.VirtualHeight)))
            {
                ScreenManager.ChangeScreen(ScreenNames.Title);
            }
        }
        
        public override void Draw(GameTime gameTime)
        {
            // Everything is drawn into this screen's RenderTarget, which Flush receives after
            // SpriteBatch.End closes the batch.
            GraphicsDevice.SetRenderTarget(RenderTarget);
            GraphicsDevice.Clear(Color.Black);
            
            SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            
            DrawBackground();
            
            // Draw game over message
            SpriteBatch.DrawString(_font, "Game Over", new Vector2(128, 128), Color.Red);
            
            SpriteBatch.End();
            
            Flush(gameTime);
        }
        
        private void DrawBackground()
        {
            // Draw floor tiles
            for (int y = 0; y < Height; y += _stoneTile.Height)
            {
                // Both loops cover Width by Height from the top-left. Tiles that cross the right
                // or bottom edge are still drawn whole.
                for (int x = 0; x < Width; x += _stoneTile.Width)
                {
                    SpriteBatch.Draw(_stoneTile, new Vector2(x, y), Color.White.WithOpacity(0.25f));
                }
            }
        }
    }
}
