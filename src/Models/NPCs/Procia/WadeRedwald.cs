/*
 * A farmer whose place depends on the time of day. In daytime he is on the town map at his start
 * tile, in the Evening he is indoors, and at Night or Midnight he is asleep in bed. At Noon he
 * also walks a looping route one step per UpdatePattern call. UpdateWorldPosition and
 * UpdatePattern share _patternIndex, so a position update always restarts the route.
 */
using System.Collections.Generic;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Maps;
using ElysiumSkies.Common.Patterns;
using ElysiumSkies.Common.Time;
using Microsoft.Xna.Framework;

namespace ElysiumSkies.Common.Models.NPCs.Procia
{
    public class WadeRedwald : NPC
    {
        /// <summary>
        /// The route closes on itself: horizontally +5-10+10-10+10-5 = 0, and vertically -1-1+4-1-1
        /// = 0, so each loop ends on the start tile.
        /// </summary>
        private Pattern _noonPattern;
        public WadeRedwald()
        {
            Name = "Farmer Wade";
            Map = MapNames.Procia;
            SetMapPosition(35, 48);
            FacingDirection = FacingDirections.South;
            Tileset = Database.Tilesets["Farmer002"];
            WithAnimationSet(Database.TileAnimationSet("Farmer002"));
            AddDialog("Default", new List<string>
            {
                "I wonder if Ithara",
                "to the east is ",
                "fairing any better",
                "than us.",
            });
            LoadPatterns();
        }

        private void LoadPatterns()
        {
            _noonPattern = new Pattern();
            _noonPattern.Right(5)
                .Up(1)
                .Left(10)
                .Up(1)
                .Right(10)
                .Down(4)
                .Left(10)
                .Up(1)
                .Right(10)
                .Up(1)
                .Left(5);
        }

        public override void UpdateWorldPosition()
        {
            var timeOfDay = Globals.Time.TimeOfDay;
            // The three time checks below are separate if statements rather than an else chain;
            // they don't overlap, so at most one block runs per call.
            if (timeOfDay == TimeOfDay.Dawn || timeOfDay == TimeOfDay.Day || timeOfDay == TimeOfDay.Noon ||
                timeOfDay == TimeOfDay.Afternoon || timeOfDay == TimeOfDay.Dusk)
            {
                Map = MapNames.Procia;
                IsAsleep = false;
                PixelOffsetX = 0;
                PixelOffsetY = 0;
                _patternIndex = 0;
                // This is the same tile the constructor uses, so the noon route always starts from
                // a known spot.
                SetMapPosition(35, 48);
            }

            //evening
            if (timeOfDay == TimeOfDay.Evening)
            {
                Map = MapNames.ProciaInterior;
                // The evening block sets the map and tile and also turns him to face West, which
                // the daytime block doesn't do.
                SetMapPosition(16, 28);
                IsAsleep = false;
                PixelOffsetX = 0;
                PixelOffsetY = 0;
                _patternIndex = 0;
                FacingDirection = FacingDirections.West;
            }

            if (timeOfDay == TimeOfDay.Midnight || timeOfDay == TimeOfDay.Night)
            {
                //hes in bed
                Map = MapNames.ProciaInterior;
                SetMapPosition(37, 27);
                // These pixel offsets shift the sprite off the tile grid, here by 8 left and 16
                // up, to place him in the bed; the daytime and evening blocks set them back to
                // zero.
                PixelOffsetX = -8;
                PixelOffsetY = -16;
                _patternIndex = 0;
                // IsAsleep is set only at Night and Midnight; Dawn through Dusk and the Evening
                // clear it.
                IsAsleep = true;
                FacingDirection = FacingDirections.East;
            }
        }

        public override void UpdatePattern(GameTime gameTime)
        {
            var timeOfDay = Globals.Time.TimeOfDay;

            // He walks only during Noon; in the other daytime periods he stands at the tile that
            // UpdateWorldPosition gave him.
            if (timeOfDay == TimeOfDay.Noon)
            {
                var pat = _noonPattern[_patternIndex];
                // The step is consumed when Move succeeds or the player isn't blocking; a blocking
                // player holds the index so the same step is tried again.
                if (Move(pat) || !IsPlayerBlocking(pat))
                {
                    _patternIndex++;
                }
                // Wrapping to 0 restarts the loop for as long as it stays Noon.
                if (_patternIndex >= _noonPattern.Count)
                {
                    _patternIndex = 0;
                }
            }
        }
    }
}
