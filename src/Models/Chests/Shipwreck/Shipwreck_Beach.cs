/*
 * Defines a chest on the shipwreck map at cell (12,16) that draws as closed or open. On the first
 * Open it gives the player a Torch and a Tonic and announces both in a dialog.
 */
using System.Collections.Generic;
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Maps;
using ElysiumSkies.Common.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Common.Models.Chests.Shipwreck
{
    public class Shipwreck_Beach : Chest
    {
        public Shipwreck_Beach()
        {
            Id = 1;
            Map = MapNames.Shipwreck;
            IsOpened = false;
            Position = new Vector2(12f, 16f);
        }

        /// <summary>
        /// This override adds nothing; it only forwards the frame time to the base Update.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            var sheet = Globals.Tileset;

            var closedSrc = sheet[23];
            var openedSrc = sheet[24];

            // Tile 23 is used for the closed chest and 24 for the opened one. The draw cell is
            // Position plus OffsetPosition truncated to whole tiles, so (12,16) maps to
            // (12*TileWidth, 16*TileHeight).
            var chestSrc = IsOpened ? openedSrc : closedSrc;
            var chestDest = new Rectangle( (int) (Position.X + OffsetPosition.X) * Globals.TileWidth,
                (int) (Position.Y + OffsetPosition.Y) * Globals.TileHeight,
                                Globals.TileWidth, Globals.TileHeight);
            spriteBatch.Draw(sheet.Texture, chestDest, chestSrc, Color.White);
        }

        public override void Open(Screen screen)
        {
            if (IsOpened)
                return;
            // Setting the flag before granting means repeated Open calls return early and cannot
            // duplicate the Torch or Tonic.
            IsOpened = true;
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.ChestOpen);
            Globals.Player.Items.Add(Database.Item(ItemNames.Torch));
            Globals.Player.Items.Add(Database.Item(ItemNames.Tonic));
            screen.ShowDialog(new List<string> { "You have found a", "<b>Torch", "and a", "<b>Tonic" });
        }
    }
}
