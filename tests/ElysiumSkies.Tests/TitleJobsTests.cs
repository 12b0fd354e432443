/*
 * Round-trips persisted state through two save files: gallery unlocks through ArtGallerySaveFile
 * and settings through SettingsSaveFile. Each test sets values, saves them, overwrites them in
 * memory, loads, and asserts that the saved values came back. Both tests change static state in
 * Database, Globals and ArtGalleryPieces, so they share the "Globals" collection, which stops
 * xUnit from running them in parallel with others in that collection.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Screens.Title;
using ElysiumSkies.Common.UI;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace ElysiumSkies.Tests
{
    /// <summary>
    /// The title screen's jobs that need no graphics device: the art gallery's pages and unlocks,
    /// and the settings file. Both save to a temporary storage folder.
    /// </summary>
    [Collection("Globals")]
    public class TitleJobsTests
    {
        public TitleJobsTests()
        {
            // xUnit builds a new instance for each test, so every test points storage at this temp
            // folder before it saves.
            var storage = Path.Combine(Path.GetTempPath(), "TitleJobsTests");
            Common.IO.File.AppStorageDir = storage;
        }

        [Fact]
        public void GalleryPagesShowThePiecesUnlockedInTheSaveFile()
        {
            // The gallery needs enemies with a Full texture entry and a texture for every
            // TextureNames value. Null is enough because no graphics device exists in these tests.
            Database.Enemies = new[] { EnemyNames.Bat, EnemyNames.VampireBat, EnemyNames.Rat, EnemyNames.Skeleton, EnemyNames.SkeletonV2, EnemyNames.SkeletonMiner }
                .Select(x => new Enemy(x.ToString(), x) { Textures = new Dictionary<EnemyBattleStates, Texture2D> { [EnemyBattleStates.Full] = null } })
                .ToList();
            Database.Textures = System.Enum.GetValues<TextureNames>().ToDictionary(x => x, x => (Texture2D)null);
            // Deleting the file and clearing every unlock lets the load start from a known state,
            // so unlocks left over from earlier runs can't change the result.
            ArtGallerySaveFile.Delete();
            foreach (var key in ArtGalleryPieces.Unlocked.Keys.ToList())
            {
                ArtGalleryPieces.Unlocked[key] = false;
            }
            // These calls unlock pieces and save them. Clearing them in memory next shows that the
            // Load call restores them from the file.
            ArtGalleryPieces.CheckMonster(EnemyNames.Rat);
            ArtGalleryPieces.CheckBackground(ArtGalleryPieces.Backgrounds.Beach2);

            // The next start reads the unlocks back from the file.
            ArtGalleryPieces.Unlocked[ArtGalleryPieces.Monsters.Rat] = false;
            ArtGalleryPieces.Unlocked[ArtGalleryPieces.Backgrounds.Beach2] = false;
            ArtGallerySaveFile.Load();
            var pages = ArtGalleryScreen.CreatePages();

            // One monster page and two backdrop pages, each holding exactly ItemsPerPage items.
            // The unlocked Beach2 shows under the display name "Snowy Hills".
            Assert.Equal(new[] { "Monsters", "Backdrops", "Backdrops" }, pages.Select(x => x.Header));
            Assert.All(pages, x => Assert.Equal(ArtGalleryScreen.ItemsPerPage, x.Items.Count));
            Assert.Equal(new[] { "Rat", "Snowy Hills" }, pages.SelectMany(x => x.Items).Where(x => x.IsUnlocked).Select(x => x.Name));
            Assert.True(pages[0].Items.All(x => x.IsMonster) && pages[1].Items.All(x => !x.IsMonster));
        }

        [Fact]
        public void SettingsAreReadBackAsSaved()
        {
            Database.AudioManager = new AudioManager(null) { BGMVolume = 0.55f, SFXVolume = 0.3f };
            Globals.Gore = false;
            Globals.VirtualControlSize = VirtualControlSize.Large;
            Globals.VirtualControlPosition = VirtualControlPosition.Left;
            Globals.ClassicNPCMovement = true;
            SettingsSaveFile.Save();

            // Setting values other than the saved ones before the Load call proves that the
            // asserted values come from the file.
            Database.AudioManager = new AudioManager(null);
            Globals.Gore = true;
            Globals.VirtualControlSize = VirtualControlSize.Normal;
            Globals.VirtualControlPosition = VirtualControlPosition.Center;
            Globals.ClassicNPCMovement = false;
            SettingsSaveFile.Load();

            Assert.Equal((0.55f, 0.3f), (Database.AudioManager.BGMVolume, Database.AudioManager.SFXVolume));
            Assert.False(Globals.Gore);
            Assert.Equal((VirtualControlSize.Large, VirtualControlPosition.Left), (Globals.VirtualControlSize, Globals.VirtualControlPosition));
            Assert.True(Globals.ClassicNPCMovement);
        }
    }
}
