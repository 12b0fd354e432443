/*
 * Places a one-shot dialog on a map tile. Update recomputes each frame whether the player stands
 * on the trigger's tile. OnActivate turns the player north, shows the dialog lines and runs the
 * optional callback. The _triggered flag means only the first activation does anything; later
 * calls return before reaching the base class.
 */
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace ElysiumSkies.Common.Data
{
    public class DialogTrigger : Trigger
    {
        private List<string> _dialog;
        private bool _triggered;
        
        public bool CanInteractWith { get; set; }
        public Action OnTriggered { get; set; }

        public DialogTrigger(int x, int y, List<string> dialog) : base(x, y, -1)
        {
            _dialog = dialog;
        }

        public DialogTrigger(int x, int y, List<string> dialog, Action onTriggered) : base(x, y, -1)
        {
            _dialog = dialog;
            OnTriggered = onTriggered;
        }

        public override void Update(GameTime gameTime, Screen screen)
        {
            // Cleared first so the flag is true only on frames where the player is on the tile.
            CanInteractWith = false;

            var playerPosition = Globals.Player.Position;
            var map = Globals.CurrentMap;

            // Position is relative to the map, so the map offset is added to compare it with the
            // player's position. For example, a trigger at (3,4) on a map offset by (10,2) matches
            // a player at (13,6). Only exact equality counts.
            if (Position + new Vector2(map.OffsetX, map.OffsetY) == playerPosition)
            {
                CanInteractWith = true;
            }
        }

        public override void OnActivate(Screen screen)
        {
            if (_triggered)
                return;

            _triggered = true;

            Globals.Player.FacingDirection = FacingDirections.North;

            screen.ShowDialog(_dialog);
            // Runs after the dialog has been requested and is skipped when no callback was given.
            OnTriggered?.Invoke();

            base.OnActivate(screen);
        }

        public override void OnDeactivate(Screen screen)
        {
            base.OnDeactivate(screen);
        }
    }
}
