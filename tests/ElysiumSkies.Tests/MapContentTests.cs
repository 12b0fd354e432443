/*
 * Loads built map content through a real ContentManager and checks a mine's layers, tiles and
 * lights. It also walks every map to prove its stairs and chests can be reached, draws a 3x3 layer
 * on a real graphics device, bounds a light's flicker, and reads a hand-written .xnb through the
 * map reader. Before each test, the constructor puts two texture-less sheets into the global
 * Database.Tilesets and loads tile data, and the lookups on Database.TileProperties read it. The
 * tests change shared globals, so they sit in the "Globals" collection, and xUnit does not run
 * that collection's tests in parallel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Lights;
using ElysiumSkies.Common.Maps;
using ElysiumSkies.Common.Sprites;
using ElysiumSkies.Common.Tiles;
using ElysiumSkies.Common.Utils;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace ElysiumSkies.Tests
{
    /// <summary>
    /// Loads the built maps and tile properties from the Content folder beside the tests through a
    /// real ContentManager. No graphics device is needed: the tilesets are sheets of 1024 32x32
    /// frames without a texture.
    /// </summary>
    [Collection("Globals")]
    public class MapContentTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own manager rooted at
        /// the "Content" folder beside the tests.
        /// </summary>
        private readonly ContentManager _content = new ContentManager(new GameServiceContainer(), "Content");

        public MapContentTests()
        {
            // Frame i sits at column i % 32 and row i / 32 of a 32-pixel grid. For example, frame
            // 100 gives (4 * 32, 3 * 32) = (128, 96, 32, 32).
            var frames = Enumerable.Range(0, 1024).Select(i => new Rectangle(i % 32 * 32, i / 32 * 32, 32, 32)).ToList();
            // Replacing the whole dictionary drops any sheet an earlier test added. Both sheets
            // share the one frame list.
            Database.Tilesets = new Dictionary<string, SpriteSheet>
            {
                ["Tileset"] = new SpriteSheet { Width = 32, Height = 32, Bounds = frames },
                ["EncounterTileset"] = new SpriteSheet { Width = 32, Height = 32, Bounds = frames }
            };
            // Runs after the sheets are installed, through the same manager that the tests load
            // maps with.
            Database.LoadTiles(_content);
        }

        [Fact]
        public void AMineLoadsWithItsLayersTilesAndLights()
        {
            var map = _content.Load<Map>("maps/ProciaMine");

            Assert.Equal(25, map.Width);
            Assert.Equal(48, map.Height);
            Assert.Equal(new[] { "Tileset", "EncounterTileset" }, map.Tilesets);
            // The encounter tileset's first id, 1025, is 1 plus the 1024 frames of the first
            // tileset.
            Assert.Equal(new[] { 1, 1025 }, map.TilesetStartIndex);
            Assert.Equal(new[] { "Ground", "Detail", "Overlay", "Properties", "Encounters" }, map.Layers.Select(x => x.Name));

            // The entrance is mine floor, drawn from that frame of the tileset; empty cells are -1.
            var ground = map.Layers.Single(x => x.Name == "Ground");
            // Data is indexed [x, y]. With a height of 48, y = 47 is the bottom row, where the
            // entrance lies.
            Assert.Equal(100, ground.Data[11, 47]);
            // By the grid built in the constructor, frame 100 is the rectangle (128, 96, 32, 32).
            Assert.Equal(Database.Tilesets["Tileset"][100], ground.Tiles[11, 47].SourceRectangle);
            Assert.Equal(-1, map.Layers.Single(x => x.Name == "Detail").Data[11, 47]);

            // Encounter zones count from the encounter tileset's first id: this mine uses table 1.
            var encounters = map.Layers.Single(x => x.Name == "Encounters").Data;
            Assert.Equal(1, encounters[12, 30]);
            // Any negative value passes for a cell outside every encounter zone.
            Assert.True(encounters[0, 0] < 0);

            // The pickaxe's rock and the chests block; the rock can be mined.
            var properties = map.Layers.Single(x => x.Name == "Properties").Data;
            // Single throws when no property or more than one property has the id, so this also
            // checks that the id is unique.
            Assert.True(Database.TileProperties.Single(x => x.Id == properties[3, 2]).IsMinable);
            Assert.True(Database.TileProperties.Single(x => x.Id == properties[13, 19]).IsCollision);

            // The lights are counted twice: once as objects of the "Lights" layer and once in the
            // map's own Lights list.
            var lights = map.ObjectLayers.Single(x => x.Name == "Lights").Objects;
            Assert.Equal(7, lights.Count);
            Assert.Equal(7, map.Lights.Count);
            var first = Assert.IsType<Light>(lights[0]);
            // The light stands at the centre of tile (12, 44): 12 * 32 + 16 = 400 and 44 * 32 + 16
            // = 1424.
            Assert.Equal(new Vector2(12 * 32 + 16, 44 * 32 + 16), first.Position);
            Assert.Equal(new Color(255, 192, 128, 255), first.Color);
        }

        /// <summary>
        /// Loads every map as Database.LoadMaps does, then walks each from the places the game puts
        /// the player (the stairs leading in, the map exits on the world, the Intro start) over
        /// tiles the "Properties" layer leaves open, without passing a stair or the border.
        /// </summary>
        [Fact]
        public void EveryStairAndChestCanBeReachedOnEveryMap()
        {
            // The stair and chest tables are filled first, because the walk below reads them for
            // every map.
            Database.LoadStairs();
            Database.LoadChests();
            Database.LoadMaps(_content);

            foreach (var map in Database.Maps.Values)
            {
                // The Data arrays are indexed by offset positions. Stairs and chests get the
                // offset added, and arrivals get it added when they are queued.
                var offset = new Vector2(map.OffsetX, map.OffsetY);
                var stairs = Database.Stairs.TryGetValue(map.Name, out var s) ? s.Select(x => x.Position + offset).ToList() : new List<Vector2>();
                // Each stair on any map that leads here adds its local destination as a place the
                // player arrives.
                var entries = Database.Stairs.Values.SelectMany(x => x).Where(x => x.Destination == map.Name).Select(x => x.DestinationPosition).ToList();
                if (map.Name == MapNames.World)
                    entries.AddRange(Database.Maps.Values.Where(x => x.ExitPosition.X >= 0).Select(x => x.ExitPosition));
                if (map.Name == MapNames.Intro)
                    entries.Add(new Vector2(16, 7));
                // The cave-in changes the map under the player, who stands beside the pickaxe.
                if (map.Name == MapNames.ProciaMine2)
                    entries.Add(new Vector2(4, 2));

                var properties = map.Layers.Single(x => x.Name == "Properties").Data;
                var ground = map.Layers.Single(x => x.Name == "Ground").Data;
                // A cell is open when it is not in the map's Border and no collision property has
                // the id stored in its "Properties" cell.
                Func<Vector2, bool> open = p => !map.Border.Contains(p) &&
                    !Database.TileProperties.Any(t => t.Id == properties[(int)p.X, (int)p.Y] && t.IsCollision);

                // Breadth-first search from the arrivals. HashSet.Add returns false for a cell
                // already seen, so each cell is queued once.
                var reached = new HashSet<Vector2>();
                var queue = new Queue<Vector2>();
                foreach (var entry in entries.Select(x => x + offset))
                {
                    // The arrival itself must be open, or the player would be placed on a blocked
                    // tile.
                    Assert.True(open(entry), $"{map.Name}: arrival {entry - offset} is blocked");
                    if (reached.Add(entry))
                        queue.Enqueue(entry);
                }
                while (queue.Count > 0)
                {
                    var p = queue.Dequeue();
                    // CombatScreen looks the ground tile up with Single.
                    Assert.Single(Database.TileProperties, t => t.Id == ground[(int)p.X, (int)p.Y]);
                    // Stepping on a stair leaves the map, so the walk does not spread past a stair
                    // unless that stair is also an arrival point.
                    if (stairs.Contains(p) && !entries.Contains(p - offset))
                        continue;
                    foreach (var step in new[] { new Vector2(1, 0), new Vector2(-1, 0), new Vector2(0, 1), new Vector2(0, -1) })
                    {
                        var next = p + step;
                        if (open(next) && reached.Add(next))
                            queue.Enqueue(next);
                    }
                }

                // Every stair on this map must have been reached.
                foreach (var stair in stairs)
                    Assert.True(reached.Contains(stair), $"{map.Name}: stair {stair - offset} cannot be reached");
                // A chest blocks its own cell, so it counts as reachable when any one of its four
                // neighbours was reached.
                foreach (var chest in Database.Chests.Where(x => x.Key == map.Name).SelectMany(x => x.Value))
                    Assert.True(new[] { new Vector2(1, 0), new Vector2(-1, 0), new Vector2(0, 1), new Vector2(0, -1) }.Any(x => reached.Contains(chest.Position + offset + x)),
                        $"{map.Name}: chest {chest.Position} cannot be reached");
            }
        }

        [Fact]
        public void AtTheMapsCornerTheLastRowAndColumnAreDrawnToo()
        {
            // A real Game and device are needed here, and disposing the game releases them when
            // the test ends.
            using (var game = new Game())
            {
                var graphics = new GraphicsDeviceManager(game);
                ((IGraphicsDeviceManager)graphics).CreateDevice();
                // A 1024x1024 texture covers the 32x32 grid of 32-pixel frames that the
                // constructor built.
                Database.Tilesets["Tileset"].Texture = new Texture2D(game.GraphicsDevice, 1024, 1024);
                // An empty table, so no cell is drawn as animated.
                Database.AnimatedTiles = new Dictionary<Tuple<string, int>, List<int>>();
                var layer = new MapLayer { Data = new int[3, 3], Tiles = new Tile[3, 3] };
                for (int x = 0; x < 3; x++)
                    for (int y = 0; y < 3; y++)
                        layer.Tiles[x, y] = new Tile { TilesetName = "Tileset", IsVisible = true };
                // The player stands at (2, 2), the last column and last row of the 3x3 layer.
                Globals.Player = new Player { Position = new Vector2(2, 2) };
                // The counter is static and other tests may draw, so it is reset before counting.
                FrameCounter.TilesDrawn = 0;

                var spriteBatch = new SpriteBatch(game.GraphicsDevice);
                spriteBatch.Begin();
                layer.Draw(new GameTime(), spriteBatch, Color.White);
                spriteBatch.End();

                // 3 x 3 = 9, which includes the cells at x = 2 and at y = 2.
                Assert.Equal(9, FrameCounter.TilesDrawn);
            }
        }

        [Fact]
        public void ALightFlickersWithinItsBoundsWhateverTheFrameTime()
        {
            var light = new Light();
            // _intensity is private, so the test reads it by reflection.
            var intensity = typeof(Light).GetField("_intensity", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

            for (int i = 0; i < 20; i++)
            {
                // The arguments are total time zero and one full second elapsed, a long frame. The
                // bound is checked after each of the 20 updates.
                light.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1)));
                Assert.InRange((float)intensity.GetValue(light), 0.8f, 1f);
            }
        }

        /// <summary>
        /// No map is built in MapReader's format, so the test writes an .xnb of it: the header,
        /// the reader's name, then width, height and one comma-separated string per row.
        /// </summary>
        [Fact]
        public void MapReaderReadsRowsIntoAGroundLayer()
        {
            // A fresh folder for each run, so leftover or parallel files cannot collide.
            var folder = Path.Combine(Path.GetTempPath(), "MapReaderTest" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The writer leaves the stream open, so the body's length and bytes can still be read
            // once the writer is disposed.
            var body = new MemoryStream();
            using (var writer = new BinaryWriter(body, Encoding.UTF8, true))
            {
                // The XNB body starts with a 7-bit encoded count of type readers; here there is
                // one, and a byte below 128 encodes it.
                writer.Write((byte)1);
                // BinaryWriter prefixes the string with a 7-bit length, the form in which XNB
                // stores reader names.
                writer.Write("ElysiumSkies.Pipeline.MapReader, ElysiumSkies");
                // Reader version as a 32-bit integer.
                writer.Write(0);
                // No shared resources.
                writer.Write((byte)0);
                // Type id 1 selects the first reader; 0 would mean a null object.
                writer.Write((byte)1);
                // Width 3, then height 2, then one string per row.
                writer.Write(3);
                writer.Write(2);
                writer.Write("1,2,3");
                writer.Write("4,5,6");
            }
            using (var file = new BinaryWriter(File.Create(Path.Combine(folder, "single.xnb"))))
            {
                // XNB magic followed by the 'd' platform byte.
                file.Write(Encoding.ASCII.GetBytes("XNBd"));
                file.Write((byte)5);
                // Flags 0: the content is not compressed.
                file.Write((byte)0);
                // The stored size counts the whole file: 4 bytes of magic and platform, 1 of
                // version, 1 of flags and 4 of size make 10, plus the body.
                file.Write((int)body.Length + 10);
                file.Write(body.ToArray());
            }

            // A second manager, rooted at the temp folder, loads "single.xnb".
            var map = new ContentManager(new GameServiceContainer(), folder).Load<Map>("single");

            Assert.Equal(3, map.Width);
            Assert.Equal(2, map.Height);
            Assert.Equal("Ground", map.Layers.Single().Name);
            // The commas split a row into x and the rows give y. Data[2, 1] is the third value of
            // "4,5,6", which is 6, and Data[1, 0] is the second value of "1,2,3", which is 2.
            Assert.Equal(6, map.Layers[0].Data[2, 1]);
            Assert.Equal(2, map.Layers[0].Data[1, 0]);
            Directory.Delete(folder, true);
        }
    }
}
