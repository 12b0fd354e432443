/*
 * Represents a door two tiles high, drawn from the Doors tileset, and toggles a collision value in
 * the current map's Properties layer at the door's lower tile. ApplyCollision writes
 * CollisionIndex into that cell and, on its first call only, remembers the value it overwrote.
 * RemoveCollision writes the remembered value back. Both look up Globals.CurrentMap each time, so
 * they act on whichever map is loaded when they are called.
 */
using ElysiumSkies.Common.Sprites;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;

namespace ElysiumSkies.Common.Data.Objects
{
    public class Door
    {
        public Vector2 Position { get; set; }

        public SpriteSheet Tileset
        {
            get
            {
                return Database.Tilesets["Doors"];
            }
        }

        public int Index { get; set; }

        public int CollisionIndex { get; set; }

        public int OffsetX { get; set; }

        public int OffsetY { get; set; }

        /// <summary>
        /// int.MinValue marks that nothing has been saved yet. A cell that really holds
        /// int.MinValue could not be told apart from that state.
        /// </summary>
        private int _originalCollisionIndex = int.MinValue;

        public Door()
        {

        }

        public Door(int x, int y, int index, int collisionIndex)
        {
            Position = new Vector2(x, y);
            Index = index;
            CollisionIndex = collisionIndex;
        }

        public void ApplyCollision()
        {
            // Single throws unless exactly one layer is named "Properties".
            var layer = Globals.CurrentMap.Layers.Single(x => x.Name == "Properties");
            // Y + 1 targets the lower of the door's two tiles. For example, a door at (5,2) with
            // no offset edits cell (5,3).
            var value = layer.Data[(int)Position.X + OffsetX, (int)Position.Y + 1 + OffsetY];

            // The value is saved only once, so a second ApplyCollision does not record
            // CollisionIndex itself as the original.
            if (_originalCollisionIndex == int.MinValue)
            {
                _originalCollisionIndex = value;
            }

            layer.Data[(int)Position.X + OffsetX, (int)Position.Y + 1 + OffsetY] = CollisionIndex;
        }

        public void RemoveCollision()
        {
            var layer = Globals.CurrentMap.Layers.Single(x => x.Name == "Properties");

            // Before any ApplyCollision there is nothing to restore.
            if (_originalCollisionIndex != int.MinValue)
                layer.Data[(int)Position.X + OffsetX, (int)Position.Y + 1 + OffsetY] = _originalCollisionIndex;
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Tile coordinates multiplied by the tile size give the pixel rectangle of the top
            // half.
            var destination = new Rectangle((int)((Position.X + OffsetX) * Globals.TileWidth), (int)((Position.Y + OffsetY) * Globals.TileHeight), Globals.TileWidth, Globals.TileHeight);
            var source = Tileset[Index];

            spriteBatch.Draw(Tileset.Texture, destination, source, Color.White);

            destination = new Rectangle((int)((Position.X + OffsetX) * Globals.TileWidth), (int)((Position.Y + 1f + OffsetY) * Globals.TileHeight), Globals.TileWidth, Globals.TileHeight);
            // The lower half uses the frame 12 past Index and is drawn one tile below the top
            // half.
            source = Tileset[Index + 12];

            spriteBatch.Draw(Tileset.Texture, destination, source, Color.White);
        }
    }
}
