/*
 * Switches the current map between inside and outside states. Activation flips the flag, and
 * deactivation resets it from the player's tile in the "InsideOverlay" layer.
 */
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Models;
using ElysiumSkies.Common.Screens;
using System;
using System.Linq;

namespace ElysiumSkies.Common.Models.Triggers
{
    public class HouseTrigger : Trigger
    {
        public HouseTrigger(int x, int y, int tileIndex) : base(x, y, tileIndex)
        {
        }

        public override void OnActivate(Screen screen)
        {
            // Flipping rather than setting means two activations restore the original state.
            Globals.CurrentMap.IsInside = !Globals.CurrentMap.IsInside;
            base.OnActivate(screen);
        }

        public override void OnDeactivate(Screen screen)
        {
            // Single throws unless exactly one layer has this name.
            var layer = Globals.CurrentMap.Layers.Single(x => x.Name == "InsideOverlay");

            var player = Globals.Player;
            // The player's position is truncated to whole tile indices; a -1 tile counts as
            // outside, and any other value counts as inside.
            if (layer.Data[(int)player.Position.X, (int)player.Position.Y] == -1)
            {
                Globals.CurrentMap.IsInside = false;
            }
            else
            {
                Globals.CurrentMap.IsInside = true;
            }

            base.OnDeactivate(screen);
        }
    }
}
