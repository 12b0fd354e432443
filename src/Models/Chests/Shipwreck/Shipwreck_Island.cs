/*
 * Defines a second shipwreck chest at cell (8,10). On the first Open it gives a Tonic and 10 gold,
 * the same reward as the first mine chest.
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
    public class Shipwreck_Island : Chest
    {
        public Shipwreck_Island()
        {
            Id = 2;
            Map = MapNames.Shipwreck;
            IsOpened = false;
            Position = new Vector2(8, 10);
        }

        /// <summary>
        /// This override only forwards to the base Update and adds no behavior.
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

            // Tile 24 is picked once opened and 23 before. With zero offset, the chest fills the
            // tile whose top-left corner is (8*TileWidth, 10*TileHeight).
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
            // The opened flag is set first, so the gold and Tonic are granted only once while
            // IsOpened stays true.
            IsOpened = true;
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.ChestOpen);
            Globals.Player.Items.Add(Database.Item(ItemNames.Tonic));
            Globals.Player.Gold += 10;
            screen.ShowDialog(new List<string> {"You have found", "<y>10 gold", "and a", "<b>Tonic"});
        }
    }
}
