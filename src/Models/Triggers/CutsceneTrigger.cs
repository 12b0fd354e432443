/*
 * A step-on trigger at a tile. When activated it asks the screen's ScreenManager to switch to the
 * screen named by the stored cutscene name, then runs the base Trigger activation.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Screens;

namespace ElysiumSkies.Common.Models.Triggers
{
    public class CutsceneTrigger : Trigger
    {
        string _cutsceneName;

        public CutsceneTrigger(int x, int y, string cutsceneName) : base(x, y, TileActivationTypes.StepOn)
        {
            _cutsceneName = cutsceneName;
        }

        public override void OnActivate(Screen screen)
        {
            screen.ScreenManager.ChangeScreen(_cutsceneName);
            base.OnActivate(screen);
        }
    }
}
