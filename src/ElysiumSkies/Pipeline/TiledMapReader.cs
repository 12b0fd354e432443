/*
 * Content pipeline reader that joins every string in the stream, splits the text on '@' into
 * records and builds a Map by matching each record's prefix. Header records set the size and
 * tilesets, layer records fill tile layers, and object records build objects gathered into object
 * layers. State carries from one record to the next: LayerName must come before its LayerData, and
 * ObjectLayerName, Object, ObjectProperty and ObjectEnd must come in that order. Once all records
 * are read, LoadMapObjects and then LoadTiles run on the map.
 */
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Lights;
using ElysiumSkies.Common.Maps;
using Microsoft.Xna.Framework.Content;
using System;
using System.Text;

namespace ElysiumSkies.Pipeline
{
    public class TiledMapReader : ContentTypeReader<Map>
    {
        protected override Map Read(ContentReader input, Map existingInstance)
        {
            StringBuilder sb = new StringBuilder();
            while (input.BaseStream.Position != input.BaseStream.Length)
            {
                var content = input.ReadString();
                sb.AppendLine(content);
            }
            // The newlines added by AppendLine stay inside records, which is why names are trimmed
            // and tileset names have ".tsx\r\n" removed.
            var rows = sb.ToString().Split('@');

            Map result = new Map();
            MapLayer layer = new MapLayer();
            MapObjectLayer objectLayer = null;
            MapObject mapObject = null;

            // The prefixes differ from one another, so at most one branch matches a record, even
            // though each is tested separately.
            foreach (var row in rows)
            {
                // MapWidth and MapHeight must come before any LayerData, because the layer array
                // is sized from them.
                if (row.StartsWith("MapWidth|"))
                {
                    result.Width = Convert.ToInt32(row.Split('|')[1]);
                }
                if (row.StartsWith("MapHeight|"))
                {
                    result.Height = Convert.ToInt32(row.Split('|')[1]);
                }
                if (row.StartsWith("Tileset|"))
                {
                    var split = row.Split('|');
                    // The record is laid out as Tileset|startIndex|name. The name loses its .tsx
                    // extension and any line break.
                    var tilesetName = split[2].Replace(".tsx\r\n", "").Replace(".tsx", "").Trim();
                    var startIndex = Convert.ToInt32(split[1]);
                    result.Tilesets.Add(tilesetName);
                    // Tilesets and TilesetStartIndex are filled together, so the same index pairs
                    // a name with its start index.
                    result.TilesetStartIndex.Add(startIndex);
                }
                if (row.StartsWith("LayerName|"))
                {
                    var layerName = row.Split('|')[1];
                    // Replaces the current layer. A LayerData record applies to the most recent
                    // LayerName, or to the initial unnamed layer if none came before it.
                    layer = new MapLayer() { Name = layerName.Trim() };
                }
                if (row.StartsWith("LayerData|"))
                {
                    // Values are in row order: with Width 3, the cell x=1, y=2 reads index 2*3+1 =
                    // 7.
                    var layerData = row.Split('|')[1].Trim().Split(',');
                    layer.Data = new int[result.Width, result.Height];
                    var iStart = 0;
                    for (int y = 0; y < result.Height; y++)
                    {
                        for (int x = 0; x < result.Width; x++)
                        {
                            // Encounters values are shifted by 1025, all others by 1: raw 1025
                            // there becomes 0, raw 0 elsewhere becomes -1.
                            if (layer.Name == "Encounters")
                            {
                                layer.Data[x, y] = Convert.ToInt32(layerData[iStart]) - 1025;
                            } else
                            {
                                layer.Data[x, y] = Convert.ToInt32(layerData[iStart]) - 1;
                            }
                            iStart++;
                        }
                    }

                    // Adds the layer once per LayerData record, after its whole grid is filled.
                    result.AddLayer(layer);
                }
                if (row.StartsWith("ObjectLayerName|"))
                {
                    // An object layer that was never closed with ObjectLayerEnd is added here
                    // before the new one starts.
                    if (objectLayer != null)
                    {
                        result.ObjectLayers.Add(objectLayer);
                        objectLayer = null;
                    }
                    var objectLayerName = row.Split('|')[1];
                    objectLayer = new MapObjectLayer() { Name = objectLayerName.Trim() };
                }
                // The record is laid out as Object|id|type|x|y. The type "Light" builds a Light,
                // and any other type builds a plain MapObject.
                if (row.StartsWith("Object|"))
                {
                    var line = row.Split('|');
                    var id = Convert.ToInt32(line[1]);
                    var type = line[2];
                    var x = Convert.ToSingle(line[3]);
                    var y = Convert.ToSingle(line[4]);
                    if (type == "Light")
                    {
                        mapObject = new Light()
                        {
                            Id = id,
                            Type = type,
                            X = x,
                            Y = y
                        };
                    }
                    else
                    {
                        mapObject = new MapObject()
                        {
                            Id = id,
                            Type = type,
                            X = x,
                            Y = y
                        };
                    }
                }
                // Needs an open object from a prior Object record. For a Light, the value is
                // parsed as hex into Color whatever the property name. For other types, the record
                // changes nothing.
                if(row.StartsWith("ObjectProperty|"))
                {
                    var line = row.Split('|');
                    var id = line[1];
                    var propertyName = line[2];
                    var propertyValue = line[3];
                    if (mapObject.Type == "Light")
                    {
                        var light = (Light)mapObject;
                        light.Color = propertyValue.FromHex();                        
                    }
                }
                // Adds the current object to the open object layer and clears it, so an
                // ObjectLayerName must come first.
                if(row.StartsWith("ObjectEnd"))
                {
                    objectLayer.Objects.Add(mapObject);
                    mapObject = null;
                }
                // Closes the current object layer by adding it to the map.
                if(row.StartsWith("ObjectLayerEnd"))
                {
                    result.ObjectLayers.Add(objectLayer);
                    objectLayer = null;
                }
            }

            result.LoadMapObjects();

            result.LoadTiles();

            return result;
        }
    }
}
