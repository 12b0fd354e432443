using ElysiumSkies.Common.Maps;
using ElysiumSkies.Common.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Common.Data.Objects
{
	/// <summary>
	/// Represents a container that contains items, weapons or armor.
	/// </summary>
	public class Chest
	{
		/// <summary>
		/// Position is in map tiles. Update adds the map offset before comparing it with the
		/// player's position.
		/// </summary>
		public int Id { get; set; }
		public MapNames Map { get; set; }
		public bool IsOpened { get; set; }
		public Vector2 Position { get; set; }
		public Vector2 OffsetPosition { get; set; }

		public bool CanInteractWith { get; set; }

		public Chest()
		{
			OffsetPosition = Vector2.Zero;
		}

		public virtual void Update(GameTime gameTime)
		{
			// Reset on every frame so the flag only reflects the current player position.
			CanInteractWith = false;
			var playerLocation = Globals.Player.Position;
			var currentMap = Globals.CurrentMap;

			// Exact float equality, so positions must land on whole steps. The player must stand on
			// one of the four tiles beside the chest.
			var sameRow = Position.Y + currentMap.OffsetY == playerLocation.Y;
			var sameColumn = Position.X + currentMap.OffsetX == playerLocation.X;
			if (sameRow && Position.X + currentMap.OffsetX + 1 == playerLocation.X) { CanInteractWith = true; }
			else if (sameRow && Position.X + currentMap.OffsetX - 1 == playerLocation.X) { CanInteractWith = true; }
			else if (sameColumn && Position.Y + currentMap.OffsetY + 1 == playerLocation.Y) { CanInteractWith = true; }
			else if (sameColumn && Position.Y + currentMap.OffsetY - 1 == playerLocation.Y) { CanInteractWith = true; }
		}

		public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch)
		{
		}

		public virtual void Open(Screen screen)
		{

		}
	}
}
