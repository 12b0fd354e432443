/*
 * A flying NPC that crosses the shipwreck map in straight lines, one pixel per update, and
 * restarts at a random edge point each time it passes a bound. Draw adds a translucent shadow
 * below the sprite. UpdatePattern moves the bird, keeps its tile Position in step with the pixel
 * position, advances the animation frame, and switches between southward and eastward passes, each
 * time playing the gull sound.
 */
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Extensions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace ElysiumSkies.Common.Models.NPCs.Shipwreck
{
    public class ShipwreckSeagull : NPC
    {
        /// <summary>
        /// Pixels added to AbsolutePosition each update: (0, 1) while facing south and (1, 0) while
        /// facing east.
        /// </summary>
        Vector2 _direction;
        /// <summary>
        /// Milliseconds gathered since the last animation frame change.
        /// </summary>
        double _animationDelta;

        public ShipwreckSeagull() : base()
        {
            Name = "Mr. Gully";
            Map = ElysiumSkies.Common.Maps.MapNames.Shipwreck;
            IsFlying = true;

           
            SetMapPosition(29, 20);
            FacingDirection = FacingDirections.South;
            Tileset = Database.Tilesets["Seagull001"];
            WithAnimationSet(Database.TileAnimationSet("Seagull001"));
            _direction = new Vector2(0, 1);

            PatternTick = 1;

        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, Color tint)
        {

            var sourceRect = Tileset[TileIndex];

            var x = AbsolutePosition.X;
            var y = AbsolutePosition.Y;

            var width = Tileset.Width;
            var height = Tileset.Height;

            var destination = new Rectangle((int)x + PixelOffsetX, (int)y + PixelOffsetY, width, height);
            // The shadow is the same frame 128 px lower. It is drawn first, in black at 33%
            // opacity, so the bird is drawn on top of it.
            var shadowDestination = new Rectangle((int)x+ PixelOffsetX, (int)y + PixelOffsetY + 128, width, height);
            spriteBatch.Draw(Tileset.Texture, shadowDestination, sourceRect, Color.Black.WithOpacity(0.33f));
            spriteBatch.Draw(Tileset.Texture, destination, sourceRect, tint);
        }

        public override void UpdatePattern(GameTime gameTime)
        {

            AbsolutePosition += _direction;

            // Truncating division turns the pixel position into tile coordinates, and the bound
            // checks below compare against those.
            Position = new Vector2((int)(AbsolutePosition.X / Globals.TileWidth), (int)(AbsolutePosition.Y / Globals.TileHeight));

            _animationDelta += gameTime.ElapsedGameTime.TotalMilliseconds;
            // The frame advances every 250 ms, and the timer is set back to 0 rather than keeping
            // the overshoot.
            if (_animationDelta >= 250)
            {
                _animationIndex++;
                _animationDelta = 0;
            }

            if (_animationIndex >= _tiles[FacingDirection].Count)
                _animationIndex = 0;

               
            // Past row 53 while heading south, the bird restarts at column 12 on a random row
            // counted from 20, and turns east.
            if (FacingDirection == FacingDirections.South && Position.Y > 53)
            {
                //(12, 20) to (39, 53)
                var randomY = Globals.Random.Next(0, 33);
                SetMapPosition(12, randomY + 20);
                FacingDirection = FacingDirections.East;
                _direction = new Vector2(1, 0);
                Database.AudioManager.PlaySoundEffect(SoundEffectNames.Seagull);
            }
             
            // Past column 39 while heading east, the bird restarts on row 20 at a random column
            // counted from 12, and turns south.
            if (FacingDirection == FacingDirections.East && Position.X > 39)
            {
                var randomX = Globals.Random.Next(0, 27);
                SetMapPosition(randomX + 12, 20);
                FacingDirection = FacingDirections.South;
                _direction = new Vector2(0, 1);
                Database.AudioManager.PlaySoundEffect(SoundEffectNames.Seagull);
            }

            
        }
    }

}
