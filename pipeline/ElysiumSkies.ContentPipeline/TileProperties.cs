/*
 * Builds the tile-property asset in three passes. The importer reads every line of the .txt file,
 * the processor trims the lines and drops blank and '#' lines, and the writer stores what remains
 * as a run of strings. The runtime reader named by the writer turns those strings into a list of
 * TileProperty, so the line format given on TilePropertiesContent has to agree with that reader.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;

namespace ElysiumSkies.ContentPipeline
{
    /// <summary>
    /// The tile-property file: one TileProperty per line,
    /// id|fieldType|collision|water|town|castle|slow|damaging|counter|minable|visible|tileset.
    /// </summary>
    public class TilePropertiesContent
    {
        public List<string> Lines { get; set; } = new List<string>();
    }

    [ContentImporter(".txt", DisplayName = "Tile Properties Importer - ElysiumSkies", DefaultProcessor = nameof(TilePropertiesProcessor))]
    public class TilePropertiesImporter : ContentImporter<TilePropertiesContent>
    {
        public override TilePropertiesContent Import(string filename, ContentImporterContext context)
        {
            // Every line is kept here, notes and blanks included; filtering is left to the
            // processor.
            return new TilePropertiesContent { Lines = File.ReadAllLines(filename).ToList() };
        }
    }

    /// <summary>
    /// Keeps the property lines, trimmed; blank lines and lines starting with '#' are notes.
    /// </summary>
    [ContentProcessor(DisplayName = "Tile Properties Processor - ElysiumSkies")]
    public class TilePropertiesProcessor : ContentProcessor<TilePropertiesContent, TilePropertiesContent>
    {
        public override TilePropertiesContent Process(TilePropertiesContent input, ContentProcessorContext context)
        {
            // Lines are trimmed before the checks, so "   # note" and a line of spaces are both
            // dropped, and each kept line reaches the writer without surrounding whitespace.
            return new TilePropertiesContent
            {
                Lines = input.Lines.Select(x => x.Trim()).Where(x => x.Length > 0 && !x.StartsWith("#")).ToList()
            };
        }
    }

    /// <summary>
    /// Writes one string per line, which TilePropertiesReader reads to the end of the stream.
    /// </summary>
    [ContentTypeWriter]
    public class TilePropertiesWriter : ContentTypeWriter<TilePropertiesContent>
    {
        protected override void Write(ContentWriter output, TilePropertiesContent value)
        {
            foreach (var line in value.Lines)
            {
                // No count is written ahead of the strings; each line goes out as one
                // length-prefixed string.
                output.Write(line);
            }
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            // This assembly-qualified name, and the type name below, must match the runtime
            // declarations exactly.
            return "ElysiumSkies.Pipeline.TilePropertiesReader, ElysiumSkies";
        }

        public override string GetRuntimeType(TargetPlatform targetPlatform)
        {
            return "System.Collections.Generic.List`1[[ElysiumSkies.Common.Tiles.TileProperty, ElysiumSkies]]";
        }
    }
}
