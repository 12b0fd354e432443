/*
 * A townsperson who walks a fixed looping route inside the interior map during the daytime
 * periods, from Dawn through Dusk, and is moved elsewhere at other times. The constructor sets her
 * start tile, sprites and one line of dialog, then builds the route. UpdateWorldPosition snaps her
 * back to the route's start or away, depending on the period. UpdatePattern advances one route
 * step per call while it is daytime, sharing _patternIndex with UpdateWorldPosition.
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
    public class EmilieLancaster : NPC
    {
        /// <summary>
        /// The steps net to zero: horizontally -7-2-2+2-2+1+4+6 = 0, and vertically
        /// -1-1+1+3+1+4+1-8 = 0, so each pass ends where it began.
        /// </summary>
        private Pattern _daytimePattern;
        public EmilieLancaster()
        {
            Name = "Barmaid Emilie";
            Map = MapNames.ProciaInterior;
            SetMapPosition(24, 25);
            FacingDirection = FacingDirections.West;
            Tileset = Database.Tilesets["Barmaid001"];
            WithAnimationSet(Database.TileAnimationSet("Barmaid001"));
            AddDialog("Default", new List<string>
            {
                "Heard there was a ",
                "shipwreck with the",
                "last storm. Wonder",
                "if anyone survived?"
            });
            LoadPatterns();
        }

        private void LoadPatterns()
        {
            _daytimePattern = new Pattern();
            _daytimePattern
                .Left(7)
                .Wait(2)
                .Up(1)
                .Left(2)
                .Up(1)
                .Wait(2)
                .Down(1)
                .Left(2)
                .Down(3)
                .Right(2)
                .Down(1)
                .Wait(2)
                .Left(2)
                .Down(4)
                .Right(1)
                .Wait(2)
                .Down(1)
                .Right(4)
                .Up(8)
                .Right(6);
        }

        public override void UpdateWorldPosition()
        {
            var timeOfDay = Globals.Time.TimeOfDay;
            // Dawn, Day, Noon, Afternoon and Dusk all count as daytime here, and UpdatePattern
            // uses the same test.
            if (timeOfDay == TimeOfDay.Dawn || timeOfDay == TimeOfDay.Day || timeOfDay == TimeOfDay.Noon ||
                timeOfDay == TimeOfDay.Afternoon || timeOfDay == TimeOfDay.Dusk)
            {
                Map = MapNames.ProciaInterior;
                IsAsleep = false;
                PixelOffsetX = 0;
                PixelOffsetY = 0;
                // Resetting the index together with the tile keeps route progress matched to her
                // position; each call restarts the route from its first step.
                _patternIndex = 0;
                SetMapPosition(24, 25);
                return;
            }
            // Outside daytime only the tile changes; Map, offsets and _patternIndex keep their
            // current values.
            SetMapPosition(52, 60);
        }

        public override void UpdatePattern(GameTime gameTime)
        {
           
            var timeOfDay = Globals.Time.TimeOfDay;
            if (timeOfDay == TimeOfDay.Dawn || timeOfDay == TimeOfDay.Day || timeOfDay == TimeOfDay.Noon ||
                timeOfDay == TimeOfDay.Afternoon || timeOfDay == TimeOfDay.Dusk)
            {
                var pat = _daytimePattern[_patternIndex];
                // The step is consumed when Move succeeds or when the player isn't in the way; if
                // the player blocks it, the index stays put and the same step is tried again on
                // the next call.
                if (Move(pat) || !IsPlayerBlocking(pat))
                {
                    _patternIndex++;
                }
                // After the last step the index wraps to 0, so the route loops for as long as it
                // is daytime.
                if (_patternIndex >= _daytimePattern.Count)
                {
                    _patternIndex = 0;
                }
            }
        }
    }
}
