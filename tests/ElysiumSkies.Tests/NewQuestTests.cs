/*
 * Plays a new quest on its own GameDriver, from the title screen to gameplay. It overwrites a used
 * slot after confirming, types a name on the on-screen keyboard, picks a gender and runs through
 * the cutscenes. It then checks the new player, the Intro map and the save file written in slot 2.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Maps;
using ElysiumSkies.Common.UI;
using ElysiumSkies.Screens;
using Microsoft.Xna.Framework;
using Xunit;

namespace ElysiumSkies.Tests
{
    [Collection("Globals")]
    public class NewQuestTests
    {
        [Fact]
        public void ANewHeroIsNamedSavedInTheChosenSlotAndStartsOnTheIntroMap()
        {
            // Its own driver rather than a shared fixture, disposed when the test ends.
            using (var driver = new GameDriver())
            {
                // The loading screen's animation stands in for its video, as on older devices.
                Globals.LowAPIVersion = true;
                driver.RunUntilScreen(ScreenNames.Title, 300);
                // The flag is global, so it is set back once the title screen is reached.
                Globals.LowAPIVersion = false;
                // Slot 2 is in use, so choosing it asks before overwriting.
                var saves = Path.Combine(driver.Storage, "Saves");
                Directory.CreateDirectory(saves);
                // Two lines in the file are enough for slot 2 to count as in use.
                File.WriteAllText(Path.Combine(saves, SaveFile.Filename2), "2\r\nOld\r\n");

                Field<GemButton>(driver.ActiveScreen, "_newQuestButton").Click();
                Field<GemButton>(driver.ActiveScreen, "_file2Button").Click();
                Assert.Equal(ScreenNames.MessageScreen, driver.ActiveScreen.Name);
                // Confirming the overwrite goes on to character creation.
                Field<IconButton>(driver.ActiveScreen, "_okButton").Click();
                Assert.Equal(ScreenNames.NewCharacter, driver.ActiveScreen.Name);

                // The keyboard starts at "Kai"; emptied, its OK is refused.
                var keyboard = Field<GemKeyboard>(driver.ActiveScreen, "_keyboard");
                var backspace = Field<GemButton>(keyboard, "_backspaceButton");
                var ok = Field<GemButton>(keyboard, "_okButton");
                var shaken = false;
                // The handler records that the keyboard rejected OK.
                keyboard.OnInvalid += () => shaken = true;
                // Three backspaces clear the three letters of "Kai".
                backspace.Click();
                backspace.Click();
                backspace.Click();
                ok.Click();
                Assert.True(shaken);
                Assert.Equal(ScreenNames.NewCharacter, driver.ActiveScreen.Name);

                var keys = Field<System.Collections.Generic.List<GemButton>>(keyboard, "_keys");
                // Shift is pressed once before the letters, and the asserted name "Lyra" has only
                // its first letter upper case. Keys are matched in lower case, so they are found
                // in either case.
                Field<GemButton>(keyboard, "_shiftButton").Click();
                foreach (var letter in "lyra")
                {
                    keys.First(x => x.Text.ToLower() == letter.ToString()).Click();
                }
                driver.Game.RunOneFrame();
                ok.Click();
                Assert.Equal(ScreenNames.SelectGender, driver.ActiveScreen.Name);

                Field<Button>(driver.ActiveScreen, "_femaleButton").Click();
                driver.RunUntilScreen(ScreenNames.OpeningCutscene, 5);
                driver.RunUntilScreen(ScreenNames.Chapter, 120);
                driver.RunUntilScreen(ScreenNames.Gameplay, 30);
                driver.Game.RunOneFrame();

                var player = Globals.Player;
                Assert.Equal(("Lyra", Gender.Female), (player.Name, player.Gender));
                Assert.Equal(MapNames.Intro, Globals.CurrentMap.Name);
                // The player's position includes the map's offset, while the save stores the local
                // "16,7".
                Assert.Equal(new Vector2(16 + Globals.CurrentMap.OffsetX, 7 + Globals.CurrentMap.OffsetY), player.Position);
                var lines = File.ReadAllLines(Path.Combine(saves, SaveFile.Filename2));
                Assert.Equal(new[] { "2", "Lyra" }, lines.Take(2));
                Assert.Equal(new[] { "Female", "Intro", "16,7" }, lines.Skip(3).Take(3));
            }
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }
    }
}
