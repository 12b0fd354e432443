/*
 * A step-on trigger at a tile. It runs a caller-supplied action with the current screen, skipping
 * it when the action is null, then runs the base Trigger activation.
 */
using System;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Screens;

namespace ElysiumSkies.Common.Models.Triggers
{
    public class StepTrigger : Trigger
    {
        Action<Screen> _action;

        public StepTrigger(int x, int y, Action<Screen> action) : base(x, y, TileActivationTypes.StepOn)
        {
            _action = action;
        }

        public override void OnActivate(Screen screen)
        {
            _action?.Invoke(screen);
            base.OnActivate(screen);
        }
    }
}
