using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;

namespace ElysiumSkies.ContentPipeline
{
    /// <summary>
    /// Writes the records as one string. TiledMapReader adds a line break after each string it
    /// reads, and an object property's value must not end with one, so the records are not split
    /// across strings.
    /// </summary>
    [ContentTypeWriter]
    public class TiledMapWriter : ContentTypeWriter<TiledMapRecords>
    {
        protected override void Write(ContentWriter output, TiledMapRecords value)
        {
            output.Write(value.Text);
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return "ElysiumSkies.Pipeline.TiledMapReader, ElysiumSkies";
        }

        public override string GetRuntimeType(TargetPlatform targetPlatform)
        {
            return "ElysiumSkies.Common.Maps.Map, ElysiumSkies";
        }
    }
}
