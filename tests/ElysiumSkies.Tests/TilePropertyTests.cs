/*
 * Checks that TileProperty's constructor turns one pipe-separated line into typed fields, and that
 * a line with too few fields fails.
 */
using System;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Tiles;
using Xunit;

namespace ElysiumSkies.Tests
{
    public class TilePropertyTests
    {
        [Fact]
        public void ParsesEachFieldOfAPipeSeparatedLine()
        {
            // The spaces around the line and the trailing CRLF must be trimmed, because the test
            // expects Id 42 and a TilesetName of exactly "Tileset".
            var property = new TileProperty(" 42|5|1|0|0|0|1|0|0|2|1|Tileset \r\n");

            Assert.Equal(42, property.Id);
            Assert.Equal(FieldTypes.Forest, property.Type);
            Assert.True(property.IsCollision);
            Assert.False(property.IsWater);
            Assert.True(property.IsSlow);
            Assert.True(property.IsMinable);
            Assert.True(property.IsVisible);
            Assert.Equal("Tileset", property.TilesetName);
        }

        [Fact]
        public void ALineWithTooFewFieldsThrows()
        {
            // Four fields is well short of the twelve above, and the test expects the constructor
            // to fail with IndexOutOfRangeException rather than a parse error.
            Assert.Throws<IndexOutOfRangeException>(() => new TileProperty("42|5|1|0"));
        }
    }
}
