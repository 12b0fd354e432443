/*
 * Plays the loaded game through its gameplay screen, maps, map objects and input. The LoadedGame
 * fixture starts one GameDriver for the whole class and runs frames until loading ends. Each test
 * then calls Start, which replaces Globals.Time and Globals.Player with a noon clock and a hero
 * restored from a built save file. Private GameplayScreen handlers are reached by reflection
 * through Call, and touch and mouse input are written into the managers' private fields. Positions
 * are compared through OnMap, which adds the current map's offset to tile coordinates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Input;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Maps;
using ElysiumSkies.Common.Merits.Bronze;
using ElysiumSkies.Common.Models.Chests.ProciaMine;
using ElysiumSkies.Common.Screens;
using ElysiumSkies.Common.Time;
using ElysiumSkies.Common.UI;
using ElysiumSkies.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

namespace ElysiumSkies.Tests
{
    /// <summary>
    /// The loaded game (once, until its database is loaded), with a player restored from a save onto a real
    /// map, exploring through the gameplay screen, the maps and their objects.
    /// </summary>
    public sealed class LoadedGame : IDisposable
    {
        public GameDriver Driver { get; }

        public LoadedGame()
        {
            // Doors are cleared first so the wait below cannot be met by doors an earlier driver
            // left in the static database. It ends only once this game has loaded them again and
            // Globals.IsLoading is false, and it throws after 300 seconds.
            Database.Doors = null;
            Driver = new GameDriver();
            // Doors load last.
            Driver.RunUntil(() => Database.Doors != null && !Globals.IsLoading, 300);
        }

        public void Dispose()
        {
            Driver.Dispose();
        }
    }

    /// <summary>
    /// The fixture is built once and shared by every test here, so the game, its database and the
    /// gameplay screen carry each test's changes into the next; tests reset what they rely on.
    /// </summary>
    [Collection("Globals")]
    public class ExploringTests : IClassFixture<LoadedGame>
    {
        /// <summary>
        /// Updates read the elapsed time: 16 ms stands for one ordinary frame, while 1100 ms is
        /// over a second, long enough for the fades and the inn's night that the tests wait out.
        /// </summary>
        private static readonly GameTime Frame = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16));
        private static readonly GameTime LongFrame = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(1100));
        private readonly GameplayScreen _screen;

        public ExploringTests(LoadedGame game)
        {
            _screen = (GameplayScreen)game.Driver.Game.ScreenManager.LoadedScreens[ScreenNames.Gameplay];
        }

        /// <summary>
        /// A level 1 hero with the given gold, standing on (x, y) of the map, in map tiles.
        /// </summary>
        private static Player Start(MapNames map, int x, int y, int gold = 0)
        {
            Globals.Time = new TimeTracker();
            Globals.Time.TimeOfDay = TimeOfDay.Noon;
            // Each entry is one save-file line; only the fifth (map name), sixth (tile position as
            // x,y) and ninth (gold) vary, so every hero otherwise starts the same, at the 10 HP
            // the inn test expects.
            var lines = new List<string> { "1", "Ann", "00:00:00", "Female", map.ToString(), $"{x},{y}", "10/20", "5/5", gold.ToString(), "0", "1", "5", "5", "0", "Noon", "Fist", "Clothes", "No Shield", "Fist", "Clothes", "No Shield", "", "" };
            Globals.Player = new Player(new SaveFile(1, lines));
            return Globals.Player;
        }

        private static Vector2 OnMap(int x, int y)
        {
            // Example: tile (21, 15) on a map offset by (ox, oy) becomes (21 + ox, 15 + oy), the
            // form the player's position is compared in.
            return new Vector2(x + Globals.CurrentMap.OffsetX, y + Globals.CurrentMap.OffsetY);
        }

        private void Call(string method, params object[] arguments)
        {
            // Throws if the name matches no private instance method. A lone null argument must be
            // wrapped as new object[] { null }, since a bare null would be taken as the whole
            // argument array.
            typeof(GameplayScreen).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_screen, arguments);
        }

        [Fact]
        public void ProciaDoorBlocksItsStairAtNightAndTheStairLeadsInByDay()
        {
            var player = Start(MapNames.Procia, 21, 15);
            Globals.Time.SetTimeOfDay(TimeOfDay.Night);
            // A second past arrival, when the map has faded in.
            Globals.CurrentMap.Update(LongFrame, _screen);

            // At night the door blocks the tile north of the hero, so the step is refused and the
            // position stays the same.
            player.Move(0, -1);
            Assert.Equal(OnMap(21, 15), player.Position);

            Globals.Time.SetTimeOfDay(TimeOfDay.Noon);
            Globals.CurrentMap.Update(Frame, _screen);
            player.IsMoving = false;
            player.Move(0, -1);
            Globals.CurrentMap.Update(Frame, _screen);

            Assert.Equal(MapNames.ProciaInterior, Globals.CurrentMap.Name);
            Assert.Equal(OnMap(27, 34), player.Position);
            Assert.Equal(FacingDirections.North, player.FacingDirection);
        }

        [Fact]
        public void WalkingOffTheTownEdgeFadesOutToItsExitOnTheWorld()
        {
            var player = Start(MapNames.Procia, 0, 16);
            var procia = Globals.CurrentMap;

            // Stepping west off column 0 only starts the fade-out; the map stays Procia until an
            // update of over a second finishes it and places the hero at the world exit (10, 9).
            player.Move(-1, 0);
            Assert.True(procia.IsTransitioningOut);
            Assert.Equal(MapNames.Procia, Globals.CurrentMap.Name);

            procia.Update(LongFrame, _screen);

            Assert.Equal(MapNames.World, Globals.CurrentMap.Name);
            Assert.Equal(OnMap(10, 9), player.Position);
        }

        [Fact]
        public void MerchantSellsOnlyWhenTheGoldCoversTheCost()
        {
            var player = Start(MapNames.Procia, 2, 16);
            var merchant = Database.NPCs.First(x => x.IsMerchant);
            _screen.TalkingToNPC = merchant;
            var torch = merchant.Wares[0];
            // With one gold too few, selecting and confirming must leave both the gold and the
            // inventory as they were.
            player.Gold = torch.Cost - 1;

            Call("SelectItemToPurchase", 0);
            Call("OnMerchantConfirmPurchase", new object[] { null });
            Assert.Equal(torch.Cost - 1, player.Gold);
            Assert.Empty(player.Items);

            // With cost + 3 gold the purchase goes through and exactly 3 remains, e.g. a cost of
            // 10 taken from 13.
            player.Gold = torch.Cost + 3;
            Call("SelectItemToPurchase", 0);
            Assert.Contains(merchant.CurrentDialog, x => x.Contains(torch.Name));
            Call("OnMerchantConfirmPurchase", new object[] { null });

            Assert.Equal(3, player.Gold);
            Assert.Single(player.Items, x => x.Name == torch.Name);
        }

        [Fact]
        public void TheTimeOfDayDialComesBackOnceTheMerchantIsLeft()
        {
            Start(MapNames.Procia, 2, 16);
            _screen.ScreenManager.ChangeScreen(ScreenNames.Gameplay);
            var dial = (TimeOfDayControl)typeof(GameplayScreen).GetField("_timeOfDayControl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_screen);
            _screen.TalkingToNPC = Database.NPCs.First(x => x.IsMerchant);
            _screen.TalkingToNPC.Talk();
            // With the merchant's dialog begun and IsTalking set, DrawChat draws the chat and
            // hides the time-of-day dial; after cancelling, the next draw must show it again.
            _screen.IsTalking = true;

            Call("DrawChat", Frame);
            Assert.False(dial.IsVisible);

            Call("OnMerchantCancel", new object[] { null });
            Call("DrawChat", Frame);
            Assert.True(dial.IsVisible);
        }

        /// <summary>
        /// A touch at the screen's bottom edge is lifted 192 pixels, for a hold as for a press.
        /// </summary>
        [Fact]
        public void AHeldTouchCountsWhereItsPressDid()
        {
            var input = new InputManager();
            // The touch is a Moved one, which reads as held, on the very bottom row, where the
            // lift is the full 192 pixels. The first rectangle spans from 197 to 187 above the
            // edge and holds the lifted point; the second holds only the raw one.
            var y = Globals.ResolutionHeight;
            Touch(input, TouchLocationState.Moved, new Vector2(100, y));

            Assert.True(input.Touch.IsHeld(new Rectangle(90, y - 197, 20, 10)));
            Assert.False(input.Touch.IsHeld(new Rectangle(90, y - 5, 20, 10)));
        }

        [Fact]
        public void AfterAFightTwoActionTapsAreIgnoredAndTheThirdActs()
        {
            Start(MapNames.Procia, 2, 16);
            Globals.ChangeMap(MapNames.Procia, false);
            var controls = new VirtualControls();
            var acted = 0;
            controls.OnAPressed = () => acted++;
            var input = new InputManager();
            _screen.ScreenManager.LastScreen = _screen.ScreenManager.LoadedScreens[ScreenNames.Combat];
            controls.Update(Frame, _screen, input);

            var action = (Rectangle)typeof(VirtualControls).GetField("_aBounds", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controls);
            // The tap's y is divided by (1 − 192/height) so that, once the touch lift scales it
            // back, it lands on the button's centre; with a height of 1080, a centre at 500 gives
            // a tap near 608.
            var tap = new Vector2(action.Center.X, action.Center.Y / (1 - 192f / Globals.ResolutionHeight));
            // Combat was set as the last screen, so the controls see a fight just ended. Each tap
            // is a release followed by a frame with no touches; of the three taps, only one may
            // act.
            for (var i = 0; i < 3; i++)
            {
                Touch(input, TouchLocationState.Released, tap);
                controls.Update(Frame, _screen, input);
                Touch(input, TouchLocationState.Invalid, tap);
                controls.Update(Frame, _screen, input);
            }

            Assert.Equal(1, acted);
        }

        [Fact]
        public void ASliderDraggedWithTheMouseFollowsIt()
        {
            var input = new InputManager();
            var slider = new GemSlider(GemProgressColor.Green, new Vector2(100, 200), 458);
            var held = new MouseState(slider.Bounds.Center.X, slider.Bounds.Center.Y, 0, ButtonState.Pressed, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
            // The same pressed state goes into both the previous and the current field, so the
            // button reads as held rather than freshly clicked, with the pointer at the slider's
            // centre.
            foreach (var name in new[] { "_previous", "_current" })
                typeof(MouseManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(input.Mouse, held);

            slider.Update(Frame, input);

            Assert.InRange(slider.Value, 49, 50);
        }

        private static void Touch(InputManager input, TouchLocationState state, Vector2 position)
        {
            // Invalid stands for no touch at all and gives an empty collection; any other state
            // gives one touch with id 1, its previous state Moved at the same point.
            var touches = state == TouchLocationState.Invalid ? new TouchCollection() : new TouchCollection(new[] { new TouchLocation(1, state, position, TouchLocationState.Moved, position) });
            typeof(TouchManager).GetField("_touches", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(input.Touch, touches);
        }

        [Fact]
        public void InnTakesItsCostAndHealsAfterTheNight()
        {
            // The hero arrives with 7 gold and 10 HP. Accepting charges the inn's cost at once but
            // heals only after the night's long update, which also brings the clock back to noon;
            // a second acceptance right after must leave the gold unchanged.
            var player = Start(MapNames.ProciaInterior, 5, 10, 7);
            var innKeeper = Database.NPCs.First(x => x.IsInnKeeper);
            _screen.TalkingToNPC = innKeeper;

            Call("OnInnKeeperYesPressed", new object[] { null });
            Assert.Equal(7 - innKeeper.ServiceCost, player.Gold);
            Assert.Equal(10, player.HP);

            Globals.CurrentMap.Update(LongFrame, _screen);
            Assert.Equal(player.MaxHP, player.HP);
            Assert.Equal(TimeOfDay.Noon, Globals.Time.TimeOfDay);

            Call("OnInnKeeperYesPressed", new object[] { null });
            Assert.Equal(7 - innKeeper.ServiceCost, player.Gold);
        }

        [Fact]
        public void OnePressTalksToOnlyOneOfTwoNPCsBesideThePlayer()
        {
            var player = Start(MapNames.ProciaInterior, 7, 10);
            var barmaid = Database.NPCs.First(x => x.Name == "Barmaid Emilie");
            var barmaidPosition = barmaid.Position;
            // The barmaid NPC is put on the tile just south of the hero. She is moved back after
            // the check, because the database's NPCs are shared with later tests.
            barmaid.Position = player.Position + new Vector2(0, 1);
            var field = typeof(GameplayScreen).GetField("_virtualControls", BindingFlags.NonPublic | BindingFlags.Instance);
            var controls = (ElysiumSkies.Common.UI.VirtualControls)field.GetValue(_screen) ?? new ElysiumSkies.Common.UI.VirtualControls();
            field.SetValue(_screen, controls);
            controls.AtEndOfDialog = false;

            Call("CheckIfTalkingToNPC", true);
            barmaid.Position = barmaidPosition;
            _screen.IsTalking = false;

            // One press must pick exactly the barmaid and open her dialog on its first page; the
            // talking state is then cleared so later tests start idle.
            Assert.Equal(barmaid, _screen.TalkingToNPC);
            Assert.Equal(0, controls.CurrentPage);
            _screen.TalkingToNPC = null;
        }

        [Fact]
        public void ChestOpensOnlyBesideItAndOnlyOnce()
        {
            // At tile (14, 40) the hero is far from the chest. The chest is reset to unopened
            // because the shared database keeps it opened from earlier runs; opening it twice must
            // pay its 20 gold only once.
            var player = Start(MapNames.ProciaMine, 14, 40);
            var chest = Database.Chests[MapNames.ProciaMine].OfType<ProciaMine_Chest2>().Single();
            chest.IsOpened = false;
            chest.Update(Frame);
            Assert.False(chest.CanInteractWith);

            player.Position = OnMap(13, 2);
            chest.Update(Frame);
            Assert.True(chest.CanInteractWith);
            chest.Open(_screen);
            chest.Open(_screen);

            Assert.Equal(20, player.Gold);
        }

        [Fact]
        public void TileTriggerGivesItsGiftOnce()
        {
            var player = Start(MapNames.Intro, 16, 27);
            // The story flag and the trigger are reset so the gift can be given again in this
            // process. Of two activations, only the first pays 10 gold and one item, and
            // afterwards the trigger offers no interaction.
            WorldState.Intro.Dialog3Triggered = false;
            var trigger = Database.Triggers[MapNames.Intro].OfType<TileTrigger>().Last();
            trigger.IsActivated = false;

            trigger.Update(Frame, _screen);
            Assert.True(trigger.CanInteractWith);
            trigger.OnActivate(_screen);
            trigger.OnActivate(_screen);

            Assert.Equal(10, player.Gold);
            Assert.Single(player.Items);
            trigger.Update(Frame, _screen);
            Assert.False(trigger.CanInteractWith);
        }

        [Fact]
        public void TenthStepUnlocksTheFirstStepsMerit()
        {
            var player = Start(MapNames.Procia, 2, 16);
            var merit = Database.Merits.OfType<WalkTenStepsMerit>().Single();
            merit.IsUnlocked = false;
            Database.MeritsUnlocked.Clear();
            // Nine steps is one short of the merit, so an update unlocks nothing; the step east
            // makes ten, and the next update unlocks the merit and records it.
            Globals.Steps = 9;
            Database.Update(Frame);
            Assert.Empty(Database.MeritsUnlocked);

            player.Move(1, 0);
            Database.Update(Frame);

            Assert.True(merit.IsUnlocked);
            Assert.Contains(merit, Database.MeritsUnlocked);
        }
    }
}
