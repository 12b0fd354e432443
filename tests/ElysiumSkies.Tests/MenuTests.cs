/*
 * Drives the in-game menus and Continue Quest through their private handlers, invoked by
 * reflection, on a game shared across tests by the LoadedGame fixture. Because the game persists,
 * the constructor resets what each test depends on. It points storage at the driver's folder,
 * writes a fixed hero into slot 1, removes slot 2 and returns to the title screen. Most tests
 * first load slot 1 with ContinueSlot. They then open a screen with Open, call its handlers with
 * Call and read its private state with Field.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Screens;
using ElysiumSkies.Common.UI;
using ElysiumSkies.Screens;
using Microsoft.Xna.Framework;
using Xunit;

namespace ElysiumSkies.Tests
{
    /// <summary>
    /// The in-game menus and Continue Quest, driven through the screens' own handlers on the
    /// loaded game, with a hero written into slot 1 as the game writes saves.
    /// </summary>
    [Collection("Globals")]
    public class MenuTests : IClassFixture<LoadedGame>
    {
        /// <summary>
        /// One line per save field, in the order the game writes them. The tests rely on the
        /// weapons Fist and Copper Sword and the items Potion and Pickaxe.
        /// </summary>
        private static readonly string[] Save =
        {
            "1", "Ann", "00:10:00", "Female", "Intro", "16,7", "9/15", "6/10", "30", "8", "2", "5", "5", "100", "Noon",
            "Fist", "Clothes", "No Shield", "Fist,Copper Sword", "Clothes", "No Shield", "Potion,Pickaxe", "Cure", "", "", "", "1,0,0,0"
        };

        /// <summary>
        /// The driver comes from the shared fixture, so its game and screens outlive each test.
        /// </summary>
        private readonly GameDriver _driver;

        public MenuTests(LoadedGame game)
        {
            _driver = game.Driver;
            // Storage must point at the driver's folder before the save is written, so the game
            // reads this file.
            Common.IO.File.AppStorageDir = _driver.Storage;
            Directory.CreateDirectory(Path.Combine(_driver.Storage, "Saves"));
            File.WriteAllLines(Path.Combine(_driver.Storage, "Saves", SaveFile.Filename1), Save);
            // File.Delete does not throw when the file is missing, so slot 2 ends up empty
            // whatever an earlier test left behind.
            File.Delete(Path.Combine(_driver.Storage, "Saves", SaveFile.Filename2));
            // Every test starts from the title screen, whichever screen the last test ended on.
            _driver.Game.ScreenManager.ChangeScreen(ScreenNames.Title);
        }

        /// <summary>
        /// Changing the screen makes the opened one active, so the returned object is the screen
        /// just opened.
        /// </summary>
        private object Open(string screen)
        {
            _driver.Game.ScreenManager.ChangeScreen(screen);
            return _driver.ActiveScreen;
        }

        private static object Call(object target, string method, params object[] args)
        {
            // Only non-public instance methods are found. An exception thrown inside arrives
            // wrapped in TargetInvocationException.
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        private static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        private void ContinueSlot(int slot)
        {
            // The handler's argument is the slot number.
            Call(Open(ScreenNames.ContinueQuest), "OnButtonClick", slot);
        }

        [Fact]
        public void EquippingAWeaponInTheInventoryChangesAttack()
        {
            ContinueSlot(1);
            var player = Globals.Player;
            var inventory = Open(ScreenNames.Menu.Inventory);

            // On the weapons list, index 1 is the save's second weapon, Copper Sword.
            Call(inventory, "SelectItem", 1);
            Assert.Equal("Copper Sword", player.WeaponEquipped.Name);
            Assert.Equal(5 + 5, player.Attack);

            // Selecting Fist unequips the sword, leaving exactly one weapon equipped.
            Call(inventory, "SelectItem", 0);
            Assert.Equal(new[] { "Fist" }, player.Weapons.Where(x => x.IsEquipped).Select(x => x.Name));
            Assert.Equal(5 + 1, player.Attack);
        }

        [Fact]
        public void UsingAnItemHealsAndUsesItUpButAKeyItemStays()
        {
            ContinueSlot(1);
            var player = Globals.Player;
            var inventory = Open(ScreenNames.Menu.Inventory);
            // Clicking the items button switches the inventory list from weapons to items.
            Field<List<UserInterfaceControl>>(inventory, "_controls")
                .Single(x => x.Name == "btnInventory_Items").As<GemButton>().Click();

            // The first selection uses the Potion, which is removed. Pickaxe moves to index 0, and
            // the second selection uses it, but being a key item it stays.
            Call(inventory, "SelectItem", 0);
            Call(inventory, "SelectItem", 0);

            Assert.Equal(15, player.HP);
            Assert.Equal(new[] { "Pickaxe" }, player.Items.Select(x => x.Name));
        }

        [Fact]
        public void SavedFromTheMenuAndResumedFromContinueQuest()
        {
            ContinueSlot(1);
            var player = Globals.Player;
            // Position, weapon and spell are changed so the saved values differ from those in slot
            // 1's file.
            player.Position += new Vector2(1, 2);
            Call(Open(ScreenNames.Menu.Inventory), "SelectItem", 1);
            Call(Open(ScreenNames.Menu.Magic), "SelectSpell", 0);
            // Captured before saving and compared as one tuple after reloading.
            var expected = (player.Position, player.HP, player.MP, player.Attack, player.WeaponEquipped.Name);

            // The handlers take the clicked button; null is passed since none is clicked.
            Call(Open(ScreenNames.Menu.Settings), "Save", (GemButton)null);
            Call(Open(ScreenNames.Menu.Settings), "Exit", (GemButton)null);
            // Exit clears the player, so the player after ContinueSlot comes only from the file
            // just saved.
            Assert.Null(Globals.Player);
            ContinueSlot(1);

            var loaded = Globals.Player;
            Assert.Equal(ScreenNames.Gameplay, _driver.ActiveScreen.Name);
            Assert.Equal(expected, (loaded.Position, loaded.HP, loaded.MP, loaded.Attack, loaded.WeaponEquipped.Name));
            // No item was used, so both items come back.
            Assert.Equal(new[] { "Potion", "Pickaxe" }, loaded.Items.Select(x => x.Name));
        }

        [Fact]
        public void ASaveThatCannotBeWrittenFailsInsteadOfPassingForSaved()
        {
            ContinueSlot(1);
            var settings = Open(ScreenNames.Menu.Settings);
            // A file rather than a folder, so saving beneath it fails.
            var notAFolder = Path.Combine(_driver.Storage, "file");
            File.WriteAllText(notAFolder, "");
            Common.IO.File.AppStorageDir = notAFolder;

            // Because Call uses reflection, the IOException is wrapped and is read from
            // InnerException.
            var error = Assert.Throws<TargetInvocationException>(() => Call(settings, "Save", (GemButton)null));
            Assert.IsAssignableFrom<IOException>(error.InnerException);
            // Storage is restored for the tests that follow on the same fixture.
            Common.IO.File.AppStorageDir = _driver.Storage;
        }

        [Fact]
        public void TheMapZoomsInNoFurtherThanItsSmallestStep()
        {
            ContinueSlot(1);
            var map = Open(ScreenNames.Menu.Map);
            // Twelve zoom-ins in a row; the scale must stay above zero.
            for (var i = 0; i < 12; i++)
                Call(map, "ZoomIn", (IconButton)null);

            Assert.True(Field<float>(map, "_scale") > 0);
        }

        [Fact]
        public void AScreenOpenedAgainStartsOverAsAtItsFirstOpening()
        {
            // Reopening must not add controls on top of those from the first opening, so the two
            // counts must match.
            var controls = Field<List<UserInterfaceControl>>(Open(ScreenNames.NewCharacter), "_controls").Count;
            Assert.Equal(controls, Field<List<UserInterfaceControl>>(Open(ScreenNames.NewCharacter), "_controls").Count);

            var thankYou = (Screen)Open(ScreenNames.ThankYou);
            // A line takes one update for each of its steps: delay, fade in, on screen, fade out.
            for (var i = 0; i < 5; i++)
                thankYou.Update(new GameTime(System.TimeSpan.Zero, System.TimeSpan.FromSeconds(10)));
            Assert.True(Field<bool>(thankYou, "_showThankYou"));
            // A fresh opening starts with the flag false, although the previous instance had set
            // it.
            Assert.False(Field<bool>(Open(ScreenNames.ThankYou), "_showThankYou"));

            var intro = (Screen)Open(ScreenNames.Intro);
            // A single 30-second update moves the intro to "FadeOut"; reopening it starts again at
            // "Normal".
            intro.Update(new GameTime(System.TimeSpan.Zero, System.TimeSpan.FromSeconds(30)));
            Assert.Equal("FadeOut", Field<string>(intro, "_state"));
            Assert.Equal("Normal", Field<string>(Open(ScreenNames.Intro), "_state"));
        }

        [Fact]
        public void TheMagicAndInventoryPagesDrawTheirParchmentOverTheBackground()
        {
            ContinueSlot(1);
            foreach (var name in new[] { ScreenNames.Menu.Magic, ScreenNames.Menu.Inventory })
            {
                var screen = (Screen)Open(name);
                // One frame renders the screen into its RenderTarget, which is read below.
                _driver.Game.RunOneFrame();

                // The middle of the light parchment panel, below its list.
                var pixel = new Color[1];
                // Reads the one pixel at (384, 640) from the screen's render target.
                screen.RenderTarget.GetData(0, new Rectangle(384, 640, 1, 1), pixel, 0, 1);
                Assert.True(pixel[0].R > 200 && pixel[0].G > 180, $"{name}: {pixel[0]}");
            }
        }

        [Fact]
        public void AnEmptySlotIsShownAsEmptyAndDoesNotLoad()
        {
            // Kept so the test can check that clicking an empty slot leaves the selected save
            // unchanged.
            var selected = Globals.SelectedSaveFile;
            var screen = Open(ScreenNames.ContinueQuest);
            _driver.Game.RunOneFrame();

            // The constructor deleted slot 2, so its button reads "New Quest", while slot 1 shows
            // the hero's name.
            Assert.Equal("New Quest", Field<GemButton>(screen, "_file2Button").Text);
            Assert.Equal("Ann", Field<GemButton>(screen, "_file1Button").Text);
            // Clicking the empty slot stays on Continue Quest.
            Call(screen, "OnButtonClick", 2);
            Assert.Equal(ScreenNames.ContinueQuest, _driver.ActiveScreen.Name);
            Assert.Same(selected, Globals.SelectedSaveFile);
        }
    }
}
