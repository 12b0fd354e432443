/*
 * A tile that reacts to the player entering and leaving it. Each frame Update compares the offset
 * position with the player's tile. On entering while not activated it calls OnActivate, and on
 * leaving while activated it calls OnDeactivate. Otherwise, when the player is elsewhere, both
 * flags are cleared. Subclasses override the two hooks, which receive the screen.
 */
using ElysiumSkies.Common.Screens;
using Microsoft.Xna.Framework;

namespace ElysiumSkies.Common.Data.Objects
{

	public class Trigger
	{
		public Vector2 Position { get; set; }
		public bool IsActivated { get; set; }
		public bool ActionComplete { get; set; }
		public int TileIndex { get; set; }
        public Vector2 OffsetPosition { get; set; }

		public Trigger(int x, int y, int tileIndex)
		{
			Position = new Vector2(x, y);
			TileIndex = tileIndex;
		}

		public virtual void Update(GameTime gameTime, Screen screen)
		{
            var map = Globals.CurrentMap;
            var position = Position + new Vector2(map.OffsetX, map.OffsetY);

			// Only the first frame on the tile activates. Standing still afterwards does nothing.
			if (position == Globals.Player.Position && !IsActivated)
			{
				OnActivate(screen);
			}
			else if (IsActivated && position != Globals.Player.Position)
			{
				OnDeactivate(screen);
			}
			else if (position != Globals.Player.Position)
			{
				IsActivated = false;
				ActionComplete = false;
			}
		}

		public virtual void OnActivate(Screen screen)
		{
			IsActivated = true;
			ActionComplete = true;
		}

		public virtual void OnDeactivate(Screen screen)
		{
			IsActivated = false;
			ActionComplete = false;
		}
	}
}
