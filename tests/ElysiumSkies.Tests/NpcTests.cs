/*
 * Checks townsfolk movement and dialog on a blank 64x64 Procia map that the constructor builds.
 * Its "Properties" layer starts all zero and becomes blocking only where a test writes id 5. The
 * constructor also resets the shared globals: noon, classic NPC movement, and the player at the
 * origin facing south. Each test creates its own NPC and calls UpdatePattern once for each step of
 * its route.
 */
using System.Collections.Generic;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Maps;
using ElysiumSkies.Common.Models.NPCs.Procia;
using ElysiumSkies.Common.Sprites;
using ElysiumSkies.Common.Tiles;
using ElysiumSkies.Common.Time;
using Microsoft.Xna.Framework;
using Xunit;

namespace ElysiumSkies.Tests
{
    /// <summary>
    /// NPC movement and dialog through the real townsfolk, on a blank Procia map whose
    /// "Properties" layer marks collision tiles with id 5.
    /// </summary>
    [Collection("Globals")]
    public class NpcTests
    {
        /// <summary>
        /// Kept so a test can mark a cell as collision.
        /// </summary>
        private readonly MapLayer _properties;

        public NpcTests()
        {
            // Empty sheets for the two townsfolk tilesets let the animation sets load without
            // textures.
            Database.Tilesets = new Dictionary<string, SpriteSheet> { ["Farmer001"] = new SpriteSheet(), ["InnKeeper001"] = new SpriteSheet() };
            Database.LoadAnimationSets();
            Database.TileProperties = new List<TileProperty> { new TileProperty { Id = 5, IsCollision = true } };
            _properties = new MapLayer { Name = "Properties", Data = new int[64, 64] };
            var map = new Map { Name = MapNames.Procia };
            map.Layers.Add(_properties);
            Globals.CurrentMap = map;
            Globals.Time = new TimeTracker { TimeOfDay = TimeOfDay.Noon };
            Globals.ClassicNPCMovement = true;
            // At (0, 0) the player stays off the routes unless a test moves him.
            Globals.Player = new Player { Position = new Vector2(0, 0), FacingDirection = FacingDirections.South };
        }

        [Fact]
        public void NoonPatternStepsDianRight()
        {
            var dian = new DianGrayrock();

            // One update takes one step: Dian goes from (19, 41) one tile east.
            dian.UpdatePattern(new GameTime());

            Assert.Equal(new Vector2(20, 41), dian.Position);
            // The absolute position is the tile position times the tile size.
            Assert.Equal(new Vector2(20 * Globals.TileWidth, 41 * Globals.TileHeight), dian.AbsolutePosition);
            Assert.Equal(FacingDirections.East, dian.FacingDirection);
        }

        [Fact]
        public void PlayerInTheWayHoldsTheStepUntilHeLeaves()
        {
            var dian = new DianGrayrock();
            Globals.Player.Position = new Vector2(20, 41);

            // The player holds (20, 41), so Dian stays at (19, 41). The next update, with the tile
            // free, takes the same step rather than skipping it.
            dian.UpdatePattern(new GameTime());
            Assert.Equal(new Vector2(19, 41), dian.Position);

            Globals.Player.Position = new Vector2(0, 0);
            dian.UpdatePattern(new GameTime());
            Assert.Equal(new Vector2(20, 41), dian.Position);
        }

        [Fact]
        public void CollisionTileSkipsTheStep()
        {
            var dian = new DianGrayrock();
            _properties.Data[20, 41] = 5;

            // The five steps right are all blocked and skipped; the sixth goes up.
            for (int i = 0; i < 6; i++)
                dian.UpdatePattern(new GameTime());

            // x stays at 19 and y drops from 41 to 40, which is the single step up.
            Assert.Equal(new Vector2(19, 40), dian.Position);
        }

        [Fact]
        public void TheBarmaidsRouteEndsWhereItStarts()
        {
            Database.Tilesets["Barmaid001"] = new SpriteSheet();
            Database.LoadAnimationSets();
            // The barmaid's route is on the interior map, so the map is renamed first.
            Globals.CurrentMap.Name = MapNames.ProciaInterior;
            var emilie = new EmilieLancaster();

            // Her route is 54 steps long, waits included; it is walked twice.
            for (int i = 0; i < 2 * 54; i++)
                emilie.UpdatePattern(new GameTime());

            Assert.Equal(new Vector2(24, 25), emilie.Position);
        }

        [Fact]
        public void TalkingStartsFromDefaultAfterAChange()
        {
            var wolfe = new WolfeCastillon();
            Globals.CurrentMap.Name = MapNames.ProciaInterior;
            // From (18, 29) Wolfe can be talked to, while (17, 29) is refused.
            Globals.Player.Position = new Vector2(18, 29);
            Assert.True(wolfe.CanInteractWith);

            wolfe.Talk();
            // ChangeDialog switches to the named lines, and the next Talk returns to the default
            // set.
            wolfe.ChangeDialog("FailedTransaction");
            Assert.Equal("You don't have enough", wolfe.CurrentDialog[0]);

            wolfe.Talk();
            Assert.Equal("Welcome, one nights", wolfe.CurrentDialog[0]);
        }

        [Fact]
        public void AsleepOrDistantNpcCannotBeTalkedTo()
        {
            var wolfe = new WolfeCastillon();
            Globals.CurrentMap.Name = MapNames.ProciaInterior;
            Globals.Player.Position = new Vector2(17, 29);
            Assert.False(wolfe.CanInteractWith);

            Globals.Player.Position = new Vector2(19, 30);
            wolfe.IsAsleep = true;
            Assert.False(wolfe.CanInteractWith);
        }

        [Fact]
        public void ReplaceDialogLeavesTheStoredLinesIntact()
        {
            var npc = new NPC();
            // Lines are stored under a key, and the placeholders are written with percent signs.
            npc.AddDialog("ConfirmPurchase", new List<string> { "Ah, a", "%ITEMNAME%.", "%ITEMCOST% gp." });

            npc.ChangeDialog("ConfirmPurchase");
            // The key is given without percent signs, and the inserted text keeps its "<b>" and
            // "<y>" prefixes.
            npc.ReplaceDialog("ITEMNAME", "<b>Torch");
            npc.ReplaceDialog("ITEMCOST", "<y>8");
            Assert.Equal(new[] { "Ah, a", "<b>Torch.", "<y>8 gp." }, npc.CurrentDialog);

            npc.ChangeDialog("ConfirmPurchase");
            // Selecting the key again gives the stored lines without replacements, so
            // ReplaceDialog changed only the current copy.
            Assert.Equal("%ITEMNAME%.", npc.CurrentDialog[1]);
        }
    }
}
