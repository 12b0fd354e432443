/*
 * A map tile that sends the player to another map when stepped on. GoesTo, Facing, AfterTriggers,
 * HasTransition and PlaySound each set one option and return the same Stair for chaining. Each
 * frame Update compares the stair's offset position with the player's tile and calls Trigger.
 * Trigger stores a completion callback on the map, which runs after the map transition, or at once
 * when there is none. The callback changes map, places the player and camera, applies facing and
 * runs OnTrigger.
 */
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Maps;
using Microsoft.Xna.Framework;
using System;

namespace ElysiumSkies.Common.Data.Objects
{

	public class Stair
    {
        public Vector2 Position { get; set; }
        public Vector2 DestinationPosition { get; set; }
        public MapNames Destination { get; set; }
        public int TileIndex { get; set; }
        public FacingDirections FacingDirection { get; set; }
        public bool HasFacingDirection { get; set; }
        public Action OnTrigger { get; set; }
        public bool UsesTransition { get; set; }
        public string SoundEffect { get; set; }

        /// <summary>
        /// Truncate Position to whole tiles.
        /// </summary>
        public int X => (int)Position.X;
        public int Y => (int)Position.Y;

        public Stair()
        {
            UsesTransition = true;
        }

        public Stair(int x, int y, int tileIndex)
        {
            Position = new Vector2(x, y);
            TileIndex = tileIndex;
			HasFacingDirection = false;
            UsesTransition = true;
        }

        public Stair GoesTo(MapNames destination, Vector2 destinationPosition)
        {
            Destination = destination;
            DestinationPosition = destinationPosition;

            return this;
        }

        public Stair Facing(FacingDirections direction)
        {
            HasFacingDirection = true;
            FacingDirection = direction;

            return this;
        }

		public Stair AfterTriggers(Action action)
		{
			OnTrigger = action;

			return this;
		}

        public Stair HasTransition(bool value)
        {
            UsesTransition = value;

            return this;
        }

        public Stair PlaySound(string soundEffect)
        {
            SoundEffect = soundEffect;

            return this;
        }

        public void Update(GameTime gameTime)
        {
            // If the player is standing on the stair, trigger it
            var playerPosition = Globals.Player.Position;
            var map = Globals.CurrentMap;
            var stairPosition = Position + new Vector2(map.OffsetX, map.OffsetY);
            // Exact Vector2 equality: Position is in tiles and is shifted by the current map's
            // offset before comparing.
            var intersect = stairPosition == playerPosition;

            // While the map is transitioning, a player still standing here does not trigger the
            // stair again on every frame.
            if (intersect && !map.IsTransitioning)
                Trigger(map);
        }

        public void Trigger(Map map)
        {
            Globals.Player.IsMoving = false;

            // Do the transition right away
            if (UsesTransition)
            {
                map.Transition(true);

                // StairsUp plays at the start of every transition. SoundEffect is separate and
                // plays later, in the callback.
                Database.AudioManager.PlaySoundEffect(SoundEffectNames.StairsUp);
            }

            // When the transition is complete, go to the correct destination
            map.OnTransitionComplete = () =>
            {
                if(!string.IsNullOrEmpty(SoundEffect))
                    Database.AudioManager.PlaySoundEffect(SoundEffect);

                Globals.ChangeMap(Destination, true);

                var offsetX = Globals.CurrentMap.OffsetX;
                var offsetY = Globals.CurrentMap.OffsetY;

                // DestinationPosition is relative to the new map, so the offset is read after
                // ChangeMap.
                Globals.Player.Position = DestinationPosition + new Vector2(offsetX, offsetY);

                var playerX = (int)(Globals.Player.Position.X * Globals.TileWidth);
                // The player sprite is raised by its extra height so its bottom sits on the tile:
                // with 16 px tiles, a 32 px tileset and tile y 5, the result is 80 - 16 = 64.
                var playerY = (int)(Globals.Player.Position.Y * Globals.TileHeight) - (Globals.Player.Tileset.Height - Globals.TileHeight);
                Globals.Player.AbsolutePosition = new Vector2(playerX, playerY);
                Globals.Player.IsMoving = false;

                Globals.Camera.Position = new Vector2(Globals.Player.AbsolutePosition.X, Globals.Player.AbsolutePosition.Y);

                if (HasFacingDirection)
                    Globals.Player.FacingDirection = FacingDirection;

                OnTrigger?.Invoke();
            };

            // Without a transition the callback runs synchronously, so the map changes during this
            // Update.
            if (!UsesTransition)
                map.OnTransitionComplete();
        }
    }
}
