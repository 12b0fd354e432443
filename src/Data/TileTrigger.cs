/*
 * An animated one-shot trigger drawn on a map tile. Each Update clears CanInteractWith and runs
 * the CanTrigger callback with the trigger itself. It then advances a back-and-forth animation
 * frame every 142 ms and sets CanInteractWith again when the player stands on the tile while
 * IsActivated is false. OnActivate turns the player to the configured direction, shows the dialog
 * and runs OnTrigger on its first call only. Draw draws nothing while IsActivated is set.
 */
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Screens;
using ElysiumSkies.Common.Sprites;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace ElysiumSkies.Common.Data
{
    public class TileTrigger : Trigger
    {
        private List<string> _dialog;
        private bool _triggered;
        private SpriteSheet _animationSheet;
        private int _index;
        private int _dir = 1;
        private double _delta;

        public Action<Trigger> CanTrigger { get; set; }
        public Action OnTrigger { get; set; }
        public bool CanInteractWith { get; set; }
        public FacingDirections FacingDirection { get; set; }

        public TileTrigger(int x, int y, Action<Trigger> canTrigger, Action onTrigger, List<string> dialog, SpriteSheet animationSheet, FacingDirections direction = FacingDirections.North) : base(x, y, -1)
        {
            CanTrigger = canTrigger;
            OnTrigger = onTrigger;
            _dialog = dialog;
            _animationSheet = animationSheet;
            FacingDirection = direction;
        }

        public override void Update(GameTime gameTime, Screen screen)
        {
            CanInteractWith = false;

            // Runs after the flag is cleared. If the callback sets CanInteractWith to true, that
            // stays in effect, because the position check below only ever sets it to true.
            CanTrigger?.Invoke(this);

            _delta += gameTime.ElapsedGameTime.TotalMilliseconds;

            // The frame advances once _delta reaches 142 ms. Resetting to 0 discards any time
            // beyond 142.
            if (_delta >= 142)
            {
                _delta = 0;

                // _index climbs to 7, reverses, descends to -1, then reverses again: ..., 6, 7, 6,
                // ..., 0, -1, 0, ...
                _index += _dir;

                if (_index > 6)
                    _dir = -1;

                if (_index < 0)
                    _dir = 1;
            }

            var playerPosition = Globals.Player.Position;
            var map = Globals.CurrentMap;

            // The map offset is added to the map-relative Position before comparing it with the
            // player's position. IsActivated also blocks interaction.
            if (Position + new Vector2(map.OffsetX, map.OffsetY) == playerPosition 
                && !IsActivated)
            {
                CanInteractWith = true;
            }
        }

        public override void OnActivate(Screen screen)
        {
            if (_triggered)
                return;

            _triggered = true;

            // The direction comes from the constructor and defaults to North.
            Globals.Player.FacingDirection = FacingDirection;

            screen.ShowDialog(_dialog);
            OnTrigger?.Invoke();

            base.OnActivate(screen);
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (IsActivated)
                return;

            // The clamp is written back into _index. When Draw runs between updates, the overshoot
            // 7 becomes 6 and -1 becomes 0, so each end frame is shown for two steps.
            if (_index > 6)
                _index = 6;

            if (_index < 0)
                _index = 0;

            var map = Globals.CurrentMap;
            var pos = Position + new Vector2(map.OffsetX, map.OffsetY);
            // The size is taken from the sheet's Width and Height rather than from the tile size.
            var destination = new Rectangle((int)pos.X * Globals.TileWidth, (int)pos.Y * Globals.TileHeight, _animationSheet.Width, _animationSheet.Height);
            var source = _animationSheet[_index];

            spriteBatch.Draw(_animationSheet.Texture, destination, source, Color.White);
        }
    }
}
