using System.Collections.Generic;

namespace ElysiumSkies.ContentPipeline
{
    /// <summary>
    /// A Tiled map as read from its .tmx file: the size in tiles, the tilesets with their first
    /// global ids, and the tile and object layers in document order.
    /// </summary>
    public class TiledMapContent
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public List<TiledTilesetContent> Tilesets { get; set; } = new List<TiledTilesetContent>();

        /// <summary>
        /// Holds TiledLayerContent and TiledObjectLayerContent in the order the file gives them.
        /// </summary>
        public List<object> Layers { get; set; } = new List<object>();
    }

    public class TiledTilesetContent
    {
        public int FirstGid { get; set; }
        public string Source { get; set; }
    }

    /// <summary>
    /// A tile layer; Data holds the global tile ids row by row, 0 for an empty cell.
    /// </summary>
    public class TiledLayerContent
    {
        public string Name { get; set; }
        public List<int> Data { get; set; } = new List<int>();
    }

    public class TiledObjectLayerContent
    {
        public string Name { get; set; }
        public List<TiledObjectContent> Objects { get; set; } = new List<TiledObjectContent>();
    }

    /// <summary>
    /// An object with its position in pixels and its custom properties in file order.
    /// </summary>
    public class TiledObjectContent
    {
        public int Id { get; set; }
        public string Type { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public List<KeyValuePair<string, string>> Properties { get; set; } = new List<KeyValuePair<string, string>>();
    }

    /// <summary>
    /// The processed map: the records TiledMapReader parses, joined by '@'.
    /// </summary>
    public class TiledMapRecords
    {
        public string Text { get; set; }
    }
}
