/*
 * An NPC whose map, position and sleep state follow the time of day, and who walks a looping route
 * at noon. UpdateWorldPosition moves him between the outdoor Procia map and the interior and sets
 * IsAsleep. UpdatePattern steps through _noonPattern only while it is Noon. Every time-of-day
 * branch resets _patternIndex, so each noon walk starts at the first step from (19, 41).
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Patterns;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace ElysiumSkies.Common.Models.NPCs.Procia
{
    public class DianGrayrock : NPC
    {
        /// <summary>
        /// The route walked at noon. LoadPatterns builds it once in the constructor, and
        /// UpdatePattern indexes it on every noon update.
        /// </summary>
        Pattern _noonPattern;

        public DianGrayrock() : base()
        {
            Name = "Farmer Dian";
            Map = ElysiumSkies.Common.Maps.MapNames.Procia;
            SetMapPosition(19, 41);
            FacingDirection = FacingDirections.East;
            Tileset = Database.Tilesets["Farmer001"];
            
            WithAnimationSet(Database.TileAnimationSet("Farmer001"));

            AddDialog("Default", new List<string>
            {
                "Our crops are behind.",
                "I wish the Winds ",
                "would heed our call."
            });

            LoadPatterns();

        }

        private void LoadPatterns()
        {
            _noonPattern = new Patterns.Pattern();
            // The route has 58 steps. Its x moves sum to 5-10+10-10+10-5 = 0 and its y moves to
            // -1-1+4-1-1 = 0, so the walk ends on its start tile and can repeat.
            _noonPattern.Right(5).Up(1).Left(10).Up(1).Right(10).Down(4).Left(10).Up(1).Right(10).Up(1).Left(5);
        }

        public override void UpdateWorldPosition()
        {
            var time = Globals.Time.TimeOfDay;

            // Dawn through Dusk: he is outdoors and awake at the start of the route, with pixel
            // offsets cleared.
            if (time == Time.TimeOfDay.Dawn || time == Time.TimeOfDay.Day || time == Time.TimeOfDay.Noon || time == Time.TimeOfDay.Afternoon || time == Time.TimeOfDay.Dusk)
            {
                Map = ElysiumSkies.Common.Maps.MapNames.Procia;
                IsAsleep = false;
                PixelOffsetX = 0;
                PixelOffsetY= 0;
                _patternIndex = 0;
                SetMapPosition(19, 41);
            }
            // Evening: he is awake indoors at (14, 28) facing east.
            if (time == Time.TimeOfDay.Evening)
            {
                Map = ElysiumSkies.Common.Maps.MapNames.ProciaInterior;
                SetMapPosition(14, 28);
                IsAsleep = false;
                PixelOffsetX = 0;
                PixelOffsetY = 0;
                _patternIndex = 0;
                FacingDirection = FacingDirections.East;
            }
            // Night and Midnight: he is asleep indoors at (37, 24), drawn 8 px left and 16 px up
            // of that tile.
            if (time == Time.TimeOfDay.Midnight || time == Time.TimeOfDay.Night)
            {
                Map = ElysiumSkies.Common.Maps.MapNames.ProciaInterior;
                SetMapPosition(37, 24);
                PixelOffsetX = -8;
                PixelOffsetY = -16;
                _patternIndex = 0;
                IsAsleep = true;
                FacingDirection = FacingDirections.East;
            }


        }

        public override void UpdatePattern(GameTime gameTime)
        {
            if (Globals.Time.TimeOfDay == Time.TimeOfDay.Noon)
            {
                var current = _noonPattern[_patternIndex];
                var move = Move(current);

                // Advance when the step moved, or when it failed for a reason other than the
                // player. A blocking player leaves the index unchanged, so the same step is tried
                // again on the next update.
                if (move || !IsPlayerBlocking(current))
                {
                    _patternIndex++;
                }

                // Wrap to the first step so the loop repeats for as long as it stays Noon.
                if (_patternIndex >= _noonPattern.Count)
                    _patternIndex = 0;

            }

        }
    }


}
