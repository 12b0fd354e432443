/*
 * A group of bats in the mine that stays hidden until IsVisible becomes true. Once visible, it
 * flies straight down, moving a fixed number of pixels each update. Draw paints three copies of
 * one sprite frame in a small V, each with a faded shadow below it. UpdatePattern moves the group,
 * recomputes its tile from the pixel position and advances the animation frame on a timer. Reset
 * puts it back at its start tile facing South.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Maps;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Common.Models.NPCs.ProciaMine
{
    public class EntranceBats : NPC
    {
        /// <summary>
        /// This is a per-call pixel step, not a velocity scaled by time: (0, 2) moves 2 pixels down
        /// each update, so speed follows the call rate.
        /// </summary>
        private Vector2 _direction;
        /// <summary>
        /// Milliseconds since the last frame change, compared against 50.
        /// </summary>
        private double _animationDelta;
        private double _soundDelta;
        public EntranceBats()
        {
            Name = "Batty McBatface";
            Map = MapNames.ProciaMine;
            IsFlying = true;
            SetMapPosition(24, 60);
            FacingDirection = FacingDirections.South;
            Tileset = Database.Tilesets["Bat"];
            WithAnimationSet(Database.TileAnimationSet("Bat"));
            _direction = new Vector2(0f,2f);
            PatternTick = 1d;
            // The group starts hidden, so Draw and UpdatePattern both return at once until it is
            // shown.
            IsVisible = false;
        }
        public override void Reset()
        {
            // Only the tile and facing are restored; IsVisible, the timers and the animation index
            // keep their current values.
            SetMapPosition(24, 60);
            FacingDirection = FacingDirections.South;
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, Color tint)
        {
            
            
            // A hidden group draws nothing and, through UpdatePattern, doesn't move either.
            if (!IsVisible)
                return;
           
            var rect = Tileset[TileIndex];
            // X is shifted 16 pixels left of AbsolutePosition. For example, at (400, 200) with
            // zero offsets, the center bat is drawn at (384, 200), its shadow at (384, 232), the
            // right bat at (400, 216) and the left bat at (368, 216).
            var x = AbsolutePosition.X - 16f;
            var y = AbsolutePosition.Y;
            var width = Tileset.Width;
            var height = Tileset.Height;
            
            var mainRect = new Rectangle((int)x + PixelOffsetX, (int)y + PixelOffsetY, width, height);
            var shadowRect = new Rectangle((int)x + PixelOffsetX, (int)y + PixelOffsetY + 32, width, height);

            // Each shadow is drawn before its bat, so the bat overlaps it; the shadow sits 32
            // pixels lower, tinted black at one third opacity.
            spriteBatch.Draw(Tileset.Texture, shadowRect, rect, Color.Black.WithOpacity(0.33f));
            spriteBatch.Draw(Tileset.Texture, mainRect, rect, tint);

            // The second bat is 16 pixels right of and 16 pixels below the first.
            mainRect = new Rectangle((int)x + PixelOffsetX + 16, (int)y + PixelOffsetY + 16, width, height);
            shadowRect = new Rectangle((int)x + PixelOffsetX + 16, (int)y + PixelOffsetY + 32 + 16, width, height);
            spriteBatch.Draw(Tileset.Texture, shadowRect, rect, Color.Black.WithOpacity(0.33f));
            spriteBatch.Draw(Tileset.Texture, mainRect, rect, tint);

            // The third bat mirrors the second, 16 pixels to the left and 16 down.
            mainRect = new Rectangle((int)x + PixelOffsetX - 16, (int)y + PixelOffsetY + 16,
                width,
                height);
            shadowRect = new Rectangle((int)x + PixelOffsetX - 16, (int)y + PixelOffsetY + 32 + 16,
                width,
                height);
            spriteBatch.Draw(Tileset.Texture, shadowRect, rect, Color.Black.WithOpacity(0.33f));
            spriteBatch.Draw(Tileset.Texture, mainRect, rect, tint);
        }

        public override void UpdatePattern(GameTime gameTime)
        {
            if (!IsVisible)
                return;

            AbsolutePosition = AbsolutePosition + _direction;
            // Dividing and casting to int truncates to a tile index; for example, with 32-pixel
            // tiles a Y of 70 gives row 2.
            Position = new Vector2((int)(AbsolutePosition.X / Globals.TileWidth), (int)(AbsolutePosition.Y / Globals.TileHeight));
            _animationDelta += gameTime.ElapsedGameTime.TotalMilliseconds;
            _soundDelta += gameTime.ElapsedGameTime.TotalMilliseconds;
            // When the frame advances, the timer goes back to zero and any excess over 50 ms is
            // dropped, so frames change at most once per call.
            if (_animationDelta >= 50f)
            {
                _animationIndex++;
                _animationDelta = 0f;
            }

            // This wraps the index once it reaches the frame count for the current facing, keeping
            // the tile lookup in range.
            if (_animationIndex >= _tiles[FacingDirection].Count)
            {
                _animationIndex = 0;
            }

            if (_soundDelta >= 750)
            {
                _soundDelta = 0;
            }
        }
    }
}
