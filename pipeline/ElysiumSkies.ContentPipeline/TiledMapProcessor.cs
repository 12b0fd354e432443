/*
 * Flattens the imported map into '@'-joined text records for TiledMapWriter: the size first, then
 * every tileset, then each layer in the order the importer kept. Tile layers are checked against
 * the map size before they are written. Each object and each object layer is closed by an end
 * record, so the reader can tell where its properties stop.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework.Content.Pipeline;

namespace ElysiumSkies.ContentPipeline
{
    /// <summary>
    /// Turns the map into the records TiledMapReader reads: MapWidth|, MapHeight|,
    /// Tileset|firstgid|name.tsx, LayerName| and LayerData|csv for each tile layer, and for each
    /// object layer ObjectLayerName|, Object|id|type|x|y, ObjectProperty|id|name|value, ObjectEnd
    /// and ObjectLayerEnd, joined by '@'.
    /// </summary>
    [ContentProcessor(DisplayName = "Tiled Map Processor - ElysiumSkies")]
    public class TiledMapProcessor : ContentProcessor<TiledMapContent, TiledMapRecords>
    {
        public override TiledMapRecords Process(TiledMapContent input, ContentProcessorContext context)
        {
            var records = new List<string>
            {
                "MapWidth|" + input.Width,
                "MapHeight|" + input.Height
            };

            // Only the file name is kept: the reader takes the tileset's name from it.
            foreach (var tileset in input.Tilesets)
            {
                // For example, a source of "../tilesets/town.tsx" with firstgid 1 is written as
                // "Tileset|1|town.tsx".
                records.Add($"Tileset|{tileset.FirstGid}|{Path.GetFileName(tileset.Source)}");
            }

            foreach (var layer in input.Layers)
            {
                if (layer is TiledLayerContent tileLayer)
                {
                    // A 20 by 15 map needs exactly 300 ids in each layer; any other count stops
                    // the build.
                    if (tileLayer.Data.Count != input.Width * input.Height)
                    {
                        throw new InvalidContentException($"Layer '{tileLayer.Name}' holds {tileLayer.Data.Count} tiles, not {input.Width} x {input.Height}.");
                    }
                    records.Add("LayerName|" + tileLayer.Name);
                    // The ids are rejoined with commas and no line breaks, so the whole layer
                    // stays one record.
                    records.Add("LayerData|" + string.Join(",", tileLayer.Data));
                }
                else if (layer is TiledObjectLayerContent objectLayer)
                {
                    records.Add("ObjectLayerName|" + objectLayer.Name);
                    foreach (var o in objectLayer.Objects)
                    {
                        // The invariant culture keeps the decimal point, so an X of 12.5 is
                        // written as "12.5" on any build machine.
                        records.Add(string.Format(CultureInfo.InvariantCulture, "Object|{0}|{1}|{2}|{3}", o.Id, o.Type, o.X, o.Y));
                        foreach (var property in o.Properties)
                        {
                            records.Add($"ObjectProperty|{o.Id}|{property.Key}|{property.Value}");
                        }
                        records.Add("ObjectEnd");
                    }
                    records.Add("ObjectLayerEnd");
                }
            }

            // No separator follows the last record, and a map with no tilesets or layers still
            // yields the two size records.
            return new TiledMapRecords { Text = string.Join("@", records) };
        }
    }
}
