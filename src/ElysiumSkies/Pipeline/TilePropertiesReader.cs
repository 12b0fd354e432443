/*
 * Content pipeline reader that reads every string left in the stream and turns each non-empty line
 * into a TileProperty.
 */
using ElysiumSkies.Common.Tiles;
using Microsoft.Xna.Framework.Content;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ElysiumSkies.Pipeline
{
    public class TilePropertiesReader : ContentTypeReader<List<TileProperty>>
    {
        protected override List<TileProperty> Read(ContentReader input, List<TileProperty> existingInstance)
        {
            StringBuilder sb = new StringBuilder();
            // Reads until the stream position reaches its length, so every remaining string is
            // consumed.
            while (input.BaseStream.Position != input.BaseStream.Length)
            {
                var content = input.ReadString();
                sb.AppendLine(content);
            }
            // AppendLine adds Environment.NewLine. Where that is CRLF, splitting on '\n' leaves a
            // trailing '\r' on each piece, and that piece is passed to TileProperty as it is.
            var rows = sb.ToString().Split('\n').ToList();

            List<TileProperty> result = new List<TileProperty>();
            foreach (var row in rows)
            {
                // The final piece after the last newline is empty, so this check skips it, along
                // with any blank lines.
                if (!string.IsNullOrEmpty(row))
                {
                    result.Add(new TileProperty(row));
                }
            }

            return result;
        }
    }
}
