/*
 * Defines three mine chests, two on the first mine map and one on the second. Each draws a closed
 * or open chest tile at its cell, and its Open grants a reward once: a Tonic and 10 gold, 20 gold,
 * or Padded Armor. Each reward is followed by a dialog listing the find.
 */
using System.Collections.Generic;
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Maps;
using ElysiumSkies.Common.Screens;
using ElysiumSkies.Common.Sprites;
using ElysiumSkies.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Common.Models.Chests.ProciaMine
{
    /// <summary>
    /// This chest sits at cell (13,19) of the first mine map and holds a Tonic and 10 gold.
    /// </summary>
    public class ProciaMine_Chest1 : Chest
    {
        public ProciaMine_Chest1()
        {
            Id = 3;
            Map = MapNames.ProciaMine;
            IsOpened = false;
            Position = new Vector2(13, 19);
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            var sheet = Globals.Tileset;

            // Tile 24 is drawn once the chest is opened and tile 23 before. The cell is Position
            // plus OffsetPosition, truncated and scaled by the tile size, so (13,19) gives x =
            // 13*TileWidth and y = 19*TileHeight.
            var chestSrc = IsOpened ? sheet[24] : sheet[23];
            var chestDest = new Rectangle((int) (Position.X + OffsetPosition.X) * Globals.TileWidth,
                (int) (Position.Y + OffsetPosition.Y) * Globals.TileHeight,
                Globals.TileWidth, Globals.TileHeight);
            spriteBatch.Draw(sheet.Texture, chestDest, chestSrc, Color.White);
        }

        public override void Open(Screen screen)
        {
            if (IsOpened)
                return;
            // Marking the chest opened before granting makes any later Open return early, so the
            // reward cannot be collected twice.
            IsOpened = true;
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.ChestOpen);
            Globals.Player.Items.Add(Database.Item(ItemNames.Tonic));
            Globals.Player.Gold += 10;
            // The rewards are applied before ShowDialog is called. The <y> and <b> prefixes stay
            // inside the strings for the dialog to handle.
            screen.ShowDialog(new List<string> {"You have found", "<y>10 gold", "and a", "<b>Tonic"});
        }
    }

    /// <summary>
    /// This chest sits at cell (13,1) of the first mine map and only adds 20 gold; it is drawn the
    /// same way as the first chest.
    /// </summary>
    public class ProciaMine_Chest2 : Chest
    {
        public ProciaMine_Chest2()
        {
            Id = 4;
            Map = MapNames.ProciaMine;
            IsOpened = false;
            Position = new Vector2(13, 1);
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            var sheet = Globals.Tileset;

            var chestSrc = IsOpened ? sheet[24] : sheet[23];
            var chestDest = new Rectangle((int) (Position.X + OffsetPosition.X) * Globals.TileWidth,
                (int) (Position.Y + OffsetPosition.Y) * Globals.TileHeight,
                Globals.TileWidth, Globals.TileHeight);
            spriteBatch.Draw(sheet.Texture, chestDest, chestSrc, Color.White);
        }


        public override void Open(Screen screen)
        {
            if (IsOpened)
                return;
            // It uses the same early-return guard as the first chest, so later calls add no more
            // gold.
            IsOpened = true;
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.ChestOpen);
            Globals.Player.Gold += 20;
            screen.ShowDialog(new List<string> { "You have found", "<y>20 gold" });
        }
    }

    /// <summary>
    /// This chest is on the second mine map, the map the pickaxe chest's encounter switches to, and
    /// it grants Padded Armor. Unlike the other two classes, it is declared without the public
    /// modifier.
    /// </summary>
    class ProciaMine_Chest3 : Chest
    {
        public ProciaMine_Chest3()
        {
            Id = 5;
            Map = MapNames.ProciaMine2;
            IsOpened = false;
            Position = new Vector2(11, 13);
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            var sheet = Globals.Tileset;

            var chestSrc = IsOpened ? sheet[24] : sheet[23];
            var chestDest = new Rectangle((int) (Position.X + OffsetPosition.X) * Globals.TileWidth,
                (int) (Position.Y + OffsetPosition.Y) * Globals.TileHeight,
                Globals.TileWidth, Globals.TileHeight);
            spriteBatch.Draw(sheet.Texture, chestDest, chestSrc, Color.White);
        }

        public override void Open(Screen screen)
        {
            if (IsOpened)
                return;
            IsOpened = true;
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.ChestOpen);
            // The armor goes into the player's Armor collection rather than Items, with the same
            // once-only guard as the other chests.
            Globals.Player.Armor.Add(Database.Armor(ArmorNames.PaddedArmor));
            screen.ShowDialog(new List<string> { "You have found some", "<b>Padded Armor" });
        }
    }
}
