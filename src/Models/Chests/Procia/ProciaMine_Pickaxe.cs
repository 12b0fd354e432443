/*
 * Scripts the mine chest that starts the Skeleton Miner fight. Until it is opened it draws two
 * tiles. Opening it plays a cave-in with rumble and vibration, and after a delay it forces a
 * combat encounter, switches to the second mine map and gives the pickaxe. The encounter's
 * completion callback sets the defeat flag that the Bone to pick merit checks.
 */
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Maps;
using ElysiumSkies.Common.Screens;
using ElysiumSkies.Common.Sprites;
using ElysiumSkies.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Common.Models.Chests.Procia
{
    public class ProciaMine_Pickaxe : Chest
    {
        public ProciaMine_Pickaxe()
        {
            Id = 0;
            Map = MapNames.ProciaMine;
            IsOpened = false;
            Position = new Vector2(3, 2);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Once opened, nothing is drawn for this chest.
            if (IsOpened)
                return;

            var sheet = Globals.Tileset;

            // Tile 47 is drawn in the chest's cell and tile 15 in the cell directly above it.
            // Position plus OffsetPosition is truncated to whole cells before scaling, so (3,2)
            // with zero offset lands at (3*TileWidth, 2*TileHeight).
            var landingDest = new Rectangle((int) (Position.X + OffsetPosition.X) * Globals.TileWidth,
                (int) (Position.Y + OffsetPosition.Y) * Globals.TileHeight,
                Globals.TileWidth, Globals.TileHeight);
            var landingSrc = sheet[15];
            spriteBatch.Draw(sheet.Texture, landingDest, sheet[47], Color.White);
            landingDest = new Rectangle((int) (Position.X + OffsetPosition.X) * Globals.TileWidth,
                (int) (Position.Y + OffsetPosition.Y - 1) * Globals.TileHeight,
                Globals.TileWidth, Globals.TileHeight);
            spriteBatch.Draw(sheet.Texture, landingDest, landingSrc, Color.White);
        }


        public override void Open(Screen screen)
        {
            if (IsOpened)
                return;

            // The flag is set before the delay, so further interaction while waiting cannot
            // schedule a second encounter.
            IsOpened = true;
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.CaveIn);
            screen.Rumble();
            screen.Input.Vibrate(5000, 100);
            screen.Delay(7000, () =>
            {
                Globals.ForcedEncounter = Database.Enemy(EnemyNames.SkeletonMiner);
                // The callback clears itself first so it runs only once, then records the defeat;
                // its argument is ignored.
                Globals.ForcedEncounterComplete = (s) =>
                {
                    Globals.ForcedEncounterComplete = null;
                    WorldState.SkeletonMinerDefeated = true;
                };
                screen.ScreenManager.ChangeScreen(ScreenNames.Combat);
                Database.AudioManager.PlaySong(SongNames.Music.BossBattleMiner, true);
                Globals.ChangeMap(MapNames.ProciaMine2, false);
                // The pickaxe is added as soon as the delay ends, before the combat result is
                // known.
                Globals.Player.Items.Add(Database.Item(ItemNames.Pickaxe));
                return;
            });
        }
    }
}
