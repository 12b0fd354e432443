/*
 * A map trigger that starts a scripted fight when the player stands exactly on its tile. Each
 * Update runs the optional CanTrigger callback, converts the trigger's map-relative position to
 * the player's space by adding the current map offset, and then activates, deactivates or resets.
 * OnActivate fires the fight at most once per instance: it runs OnTrigger, fills the
 * forced-encounter globals (backdrop, enemy, after-fight callback), starts the battle song and
 * switches to the combat screen.
 */
using System;
using Microsoft.Xna.Framework;

using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Maps;
using ElysiumSkies.Common.Screens;
using ElysiumSkies.Screens;
using ElysiumSkies.Common.Audio;

namespace ElysiumSkies.Common.Data
{
    public class BattleTrigger : Objects.Trigger
    {
        public Action<Objects.Trigger> CanTrigger { get; set; }
        public Action OnTrigger { get; set; }
        public FacingDirections FacingDirection { get; set; }
        public EnemyNames EnemyName { get; set; }
        public TextureNames BackdropName { get; set; }
        public Action<Screen> AfterFight { get; set; }
        
        /// <summary>
        /// Set on first activation and never cleared in this class, so a later visit to the tile
        /// does not start another fight.
        /// </summary>
        private bool _triggered;

        public BattleTrigger(int x, int y, Action<Objects.Trigger> canTrigger, Action onTrigger, Action<Screen> afterFight, EnemyNames enemyName, TextureNames backdropName) 
            : base(x, y, -1)
        {
            CanTrigger = canTrigger;
            EnemyName = enemyName;
            OnTrigger = onTrigger;
            BackdropName = backdropName;
            AfterFight = afterFight;
        }

        public override void Update (GameTime gameTime, Screen screen)
        {
            if (CanTrigger != null)
            {
                CanTrigger(this);
            }
            
			var currentMap = Globals.CurrentMap;

			var triggerPosition = Position + new Vector2(currentMap.OffsetX, currentMap.OffsetY);
            // Exact vector equality, so the player must be on the same position, not merely
            // overlapping it.
            if (triggerPosition == Globals.Player.Position && !IsActivated)
            {
                OnActivate(screen);
            }
			else if (IsActivated && triggerPosition != Globals.Player.Position)
            {
                OnDeactivate(screen);
            }
			else if (triggerPosition != Globals.Player.Position)
            {
                IsActivated = false;
                ActionComplete = false;
            }
        }

        public override void OnActivate (Screen screen)
        {
			if (_triggered)
			{
				return;
			}

			_triggered = true;

			if (OnTrigger != null)
			{
				OnTrigger();
			}
            
            // The encounter is handed over through these globals; ChangeScreen itself receives
            // only the screen name.
            Globals.ForcedBackdrop = true;
            Globals.ForcedBackdropName = BackdropName;
            Globals.ForcedEncounterComplete = AfterFight;
			Database.AudioManager.PlaySong(SongNames.Music.Battle, true);
            Globals.ForcedEncounter = Database.Enemy(EnemyName);
            screen.ScreenManager.ChangeScreen(ScreenNames.Combat);

            base.OnActivate (screen);
        }
    }
}
