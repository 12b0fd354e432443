/*
 * Checks static game helpers on their own: dice, map changes, random encounters, the day cycle's
 * tint and sun angle, and colour opacity. Each test sets the Globals and Database fields it reads,
 * such as maps, the encounter list, the current map and the player, because these are shared
 * across the process.
 */
using System.Collections.Generic;
using System.Linq;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Maps;
using ElysiumSkies.Common.Math;
using ElysiumSkies.Common.Time;
using Microsoft.Xna.Framework;
using Xunit;

namespace ElysiumSkies.Tests
{
    [Collection("Globals")]
    public class GlobalsTests
    {
        [Fact]
        public void DiceRollEveryFaceAndNoOther()
        {
            // Over 2000 rolls, the chance that a given face never appears is (19/20)^2000, far too
            // small to matter, so the distinct results must be exactly 1 to 20.
            var rolls = Enumerable.Range(0, 2000).Select(_ => Globals.Dice.Roll(Dice.D20)).ToList();

            Assert.Equal(Enumerable.Range(1, 20), rolls.Distinct().OrderBy(x => x));
            Assert.InRange(Globals.RollD100(), 1, 100);
        }

        [Fact]
        public void ChangeMapKeepsThePreviousMapAndAnnouncesTheChange()
        {
            var world = new Map { Name = MapNames.World };
            var procia = new Map { Name = MapNames.Procia };
            Database.Maps = new Dictionary<MapNames, Map> { [MapNames.World] = world, [MapNames.Procia] = procia };
            var changes = 0;
            Globals.OnMapChange = () => changes++;

            Globals.ChangeMap(MapNames.World, false);
            Globals.ChangeMap(MapNames.Procia, false);

            Assert.Same(world, Globals.PreviousMap);
            Assert.Same(procia, Globals.CurrentMap);
            Assert.Equal(2, changes);
            // The handler is cleared so map changes in later tests are not counted.
            Globals.OnMapChange = null;
        }

        [Fact]
        public void EncountersComeOnlyFromNewStepsInAnEncounterZone()
        {
            Database.EncounterList = new List<EncounterList> { new EncounterList(20) };
            var zones = new MapLayer { Name = "Encounters", Data = new int[4, 4] };
            // On this layer, -1 marks a tile outside any zone, and 0 selects the first encounter
            // list, whose rate is 20.
            zones.Data[1, 1] = -1;
            var map = new Map { Name = MapNames.World };
            map.Layers.Add(zones);
            Globals.CurrentMap = map;
            Globals.CombatDisabled = false;
            Globals.Player = new Player { Position = new Vector2(1, 1) };
            // A first call before any step is counted settles the step count, so only steps added
            // afterwards count as new.
            Globals.IsEncounter();

            // Outside any zone the danger never grows.
            Globals.DangerCounter = 0;
            Globals.Steps += 50;
            Assert.False(Globals.IsEncounter());
            Assert.Equal(0, Globals.DangerCounter);

            // In zone 0 (rate 20) every step adds a d20, so at most 20 steps pass between two
            // encounters; standing still adds nothing.
            Globals.Player.Position = new Vector2(2, 2);
            var encounters = 0;
            // If at most 20 steps pass between encounters, 40 steps bring at least 2; the second
            // call on each step adds no step and must not fire.
            for (var i = 0; i < 40; i++)
            {
                Globals.Steps++;
                encounters += Globals.IsEncounter() ? 1 : 0;
                Assert.False(Globals.IsEncounter());
            }
            Assert.InRange(encounters, 2, 40);
        }

        [Fact]
        public void TheDayTintsDarkTowardMidnightAndTheSunGoesOnFromTheTimeSet()
        {
            Globals.CurrentMap = new Map { Name = MapNames.World };
            Database.NPCs = new List<NPC>();
            var time = new TimeTracker();

            Assert.Equal(Color.White, time.GetTimeOfDayColor(TimeOfDay.Day));
            Assert.Equal(new Color(8, 0, 32), time.GetTimeOfDayColor(TimeOfDay.Midnight));

            // The sun turns one way through the whole cycle: Afternoon is an eighth of a turn.
            time.SetTimeOfDay(TimeOfDay.Afternoon);
            time.Update(new GameTime(System.TimeSpan.Zero, System.TimeSpan.FromSeconds(1)));
            // An eighth of 360 degrees is 45, and one second's update moves the sun less than a
            // degree further.
            Assert.InRange(time.RotationAngle, 45, 46);
            Assert.Equal(TimeOfDay.Afternoon, time.TimeOfDay);
        }

        [Fact]
        public void AColourAtAnOpacityKeepsItsHue()
        {
            // Half of 255 is 127.5, kept as 127, while red, green and blue stay as given.
            Assert.Equal(new Color(100, 150, 200, 127), new Color(100, 150, 200).WithOpacity(0.5f));
        }
    }
}
