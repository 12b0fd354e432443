/*
 * Parses a Tiled .tmx file with LINQ to XML into a TiledMapContent, which TiledMapProcessor then
 * flattens into records. The root element supplies the size in tiles. Its direct children are
 * visited in document order, so tile layers and object groups keep their order in Layers. Elements
 * other than tileset, layer and objectgroup are skipped. Any tile layer whose data is not CSV
 * stops the build.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Content.Pipeline;

namespace ElysiumSkies.ContentPipeline
{
    /// <summary>
    /// Reads a Tiled .tmx map whose tile layers are stored as CSV.
    /// </summary>
    [ContentImporter(".tmx", DisplayName = "Tiled Map Importer - ElysiumSkies", DefaultProcessor = nameof(TiledMapProcessor))]
    public class TiledMapImporter : ContentImporter<TiledMapContent>
    {
        public override TiledMapContent Import(string filename, ContentImporterContext context)
        {
            // The explicit int casts on XAttribute throw when width or height is missing.
            var map = XDocument.Load(filename).Root;
            var result = new TiledMapContent
            {
                Width = (int)map.Attribute("width"),
                Height = (int)map.Attribute("height")
            };

            foreach (var element in map.Elements())
            {
                switch (element.Name.LocalName)
                {
                    case "tileset":
                        result.Tilesets.Add(new TiledTilesetContent
                        {
                            FirstGid = (int)element.Attribute("firstgid"),
                            Source = (string)element.Attribute("source") ?? (string)element.Attribute("name")
                        });
                        break;
                    case "layer":
                        var data = element.Element("data");
                        // Base64 and any other encoding are refused with an
                        // InvalidContentException that names the layer and the file.
                        if ((string)data.Attribute("encoding") != "csv")
                        {
                            throw new InvalidContentException($"Layer '{(string)element.Attribute("name")}' of {filename} is not stored as CSV.");
                        }
                        result.Layers.Add(new TiledLayerContent
                        {
                            Name = (string)element.Attribute("name"),
                            Data = data.Value.Split(',').Select(x => int.Parse(x.Trim(), CultureInfo.InvariantCulture)).ToList()
                        });
                        break;
                    case "objectgroup":
                        var objectLayer = new TiledObjectLayerContent { Name = (string)element.Attribute("name") };
                        foreach (var o in element.Elements("object"))
                        {
                            // A missing type and class give an empty string, and a missing x or y
                            // gives 0.
                            var mapObject = new TiledObjectContent
                            {
                                Id = (int)o.Attribute("id"),
                                // Tiled 1.9 wrote an object's type as "class".
                                Type = (string)o.Attribute("type") ?? (string)o.Attribute("class") ?? "",
                                X = (float?)o.Attribute("x") ?? 0f,
                                Y = (float?)o.Attribute("y") ?? 0f
                            };
                            foreach (var property in o.Elements("properties").Elements("property"))
                            {
                                // A property with no value attribute takes its element text
                                // instead; properties are kept in file order, repeated names
                                // included.
                                mapObject.Properties.Add(new KeyValuePair<string, string>((string)property.Attribute("name"), (string)property.Attribute("value") ?? property.Value));
                            }
                            objectLayer.Objects.Add(mapObject);
                        }
                        result.Layers.Add(objectLayer);
                        break;
                }
            }

            return result;
        }
    }
}
