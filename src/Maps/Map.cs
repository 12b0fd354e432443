/*
 * Holds one tile map: its tile layers, its object layers, its kind flags and its render settings.
 * A map is set up by chaining the fluent setters, each of which returns the same instance. Each
 * frame, Update advances the NPCs, chests, stairs, triggers, doors, player, lights, clock, layers
 * and parallax on this map, then the fade, whose colour Draw uses to tint every layer and sprite.
 * Draw paints the named layers in a fixed order, with chests, NPCs, doors, tile triggers and the
 * player placed between them. In caves and mines, RenderLights first fills LightMap and DrawLights
 * then multiplies it over the finished scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;

using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Lights;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Screens;
using ElysiumSkies.Common.Tiles;
using ElysiumSkies.Common.Utils;
using ElysiumSkies.Common.Maps;
using ElysiumSkies.Common;
using ElysiumSkies.Common.Time;

namespace ElysiumSkies.Common.Maps
{
    public class Map
    {
        public string TiledData { get; set; }
        public MapNames Name { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public List<MapLayer> Layers { get; set; }
        public List<MapObjectLayer> ObjectLayers { get; set; }
        /// <summary>
        /// Count of padding tile columns that HasBackgroundTile adds on the left. It is zero until
        /// that call. Update copies it to chests, triggers and doors so they shift with the padded
        /// grid.
        /// </summary>
        public int OffsetX { get; set; }
        public int OffsetY { get; set; }
        public bool IsTown { get; set; }
        public bool IsCave { get; set; }
        public bool IsMine { get; set; }
        /// <summary>
        /// Render target that RenderLights draws into and DrawLights draws from. Nothing here
        /// creates it, so it must be assigned before either call runs on a cave or mine.
        /// </summary>
        public RenderTarget2D LightMap { get; set; }
        public List<Light> Lights { get; set; }
        /// <summary>
        /// Padding cells added by HasBackgroundTile, in padded-grid tile coordinates. Corner cells
        /// are added once by a row loop and again by a column loop, so they appear twice.
        /// </summary>
        public List<Vector2> Border { get; set; }
        /// <summary>
        /// Stays at (-1, -1) until IsFoundAt sets it.
        /// </summary>
        public Vector2 OverworldPosition { get; set; }
        public Vector2 ExitPosition { get; set; }
        public FacingDirections ExitFacingDirection { get; set; }
        public bool IsInside { get; set; }
        /// <summary>
        /// Built by HasExitTrigger from ExitPosition and ExitFacingDirection as they stand at that
        /// moment.
        /// </summary>
        public Stair ExitTrigger { get; set; }
        public List<string> Tilesets { get; set; }
        /// <summary>
        /// AddLayer hands these same list instances to each layer it adds.
        /// </summary>
        public List<int> TilesetStartIndex { get; set; }
        public string Song { get; set; }
        /// <summary>
        /// Invoked once each time a fade-out completes, just before the fade-in starts.
        /// </summary>
        public Action OnTransitionComplete { get; set; }

        public List<string> AmbientSoundEffects { get; set; }
        public TextureNames ParallaxTexture { get; set; }
        public Vector2 ParallaxDirection { get; set; }
        public Vector2 ParallaxPosition { get; set; }
        public TextureNames ParallaxBackground { get; set; }
        public Vector2 ParallaxBackgroundPosition { get; set; }
        public ShadowMap ShadowMap { get; set; }

        public bool IsInterior { get; set; }
        public bool IsDungeon { get; set; }

        public bool IsTransitioning { get { return _transitioning; } }
        /// <summary>
        /// True only during the fade to black; the fade back from black has state 0.
        /// </summary>
        public bool IsTransitioningOut { get { return _transitioning && _transitionState == 1; } }

        /// <summary>
        /// Starts true with state 0, so a new map fades in from black over its first second of
        /// updates.
        /// </summary>
        private bool _transitioning = true;
        /// <summary>
        /// Tint passed to layers, NPCs, the player and the icons. It is black at first, then
        /// follows Globals.Time.TimeOfDayColor once no fade is running.
        /// </summary>
        private Color _transitionColor = Color.Black;
        private double _transitionElapsed;
        /// <summary>
        /// 0 means fading in from black, 1 means fading out to black.
        /// </summary>
        private int _transitionState;

        /// <summary>
        /// Multiplicative blend used by DrawLights. Both colour and alpha come out as source ×
        /// destination, because the destination factor is Zero.
        /// </summary>
        BlendState _lightBlendState;
        int _transitionCount;

        public Map()
        {
            Layers = new List<MapLayer>();
            ObjectLayers = new List<MapObjectLayer>();
            Border = new List<Vector2>();
            OverworldPosition = new Vector2(-1, -1);
            ExitPosition = new Vector2(-1, -1);
            ExitFacingDirection = FacingDirections.South;
            ParallaxTexture = TextureNames.None;
            ParallaxDirection = Vector2.Zero;
            ParallaxPosition = Vector2.Zero;
            ParallaxBackground = TextureNames.None;
            ParallaxBackgroundPosition = Vector2.Zero;

            AmbientSoundEffects = new List<string>();
            Tilesets = new List<string>();
            TilesetStartIndex = new List<int>();

            // With this blend, a light-map pixel at white leaves the scene as it is, and a
            // transparent pixel (RGB 0) turns the scene black there.
            _lightBlendState = new BlendState()
            {
                AlphaSourceBlend = Blend.DestinationAlpha,
                AlphaDestinationBlend = Blend.Zero,
                AlphaBlendFunction = BlendFunction.Add,
                ColorSourceBlend = Blend.DestinationColor,
                ColorDestinationBlend = Blend.Zero,
                ColorBlendFunction = BlendFunction.Add
            };

            Lights = new List<Light>();
        }

        /// <summary>
        /// Adds every "Light"-typed object from layers named "Lights" to Lights. The foreach cast
        /// throws if such an object is not a Light. Calling it twice adds each light twice. Update
        /// and RenderLights read the object layers directly and do not use this list.
        /// </summary>
        public void LoadMapObjects()
        {
            var lightsLayer = ObjectLayers.Where(x => x.Name == "Lights");
            foreach (var objectLayer in lightsLayer)
            {
                var mapObjectLights = objectLayer.Objects.Where(x => x.Type == "Light");
                foreach (Light light in mapObjectLights)
                {
                    Lights.Add(light);
                }
            }
        }

        /// <summary>
        /// Builds each layer's Tiles from its Data index grid. A layer whose Data is 20×15 has
        /// upper bounds 19 and 14, which is why 1 is added back to get a 20×15 Tiles array.
        /// </summary>
        public void LoadTiles()
        {
            foreach (var layer in Layers)
            {
                int w = layer.Data.GetUpperBound(0);
                int h = layer.Data.GetUpperBound(1);
                layer.Tiles = new Tile[w + 1, h + 1];

                for (int y = 0; y <= h; ++y)
                    for (int x = 0; x <= w; ++x)
                    {
                        int tileIndex = layer.Data[x, y];
                        // Cells of -1 or below are left as null tiles.
                        if (tileIndex > -1)
                        {
                            string tilesetName = layer.GetTilesetName(tileIndex);
                            // SingleOrDefault throws if two tile properties share an Id. An index
                            // with no property entry counts as visible.
                            var tileProperty = Database.TileProperties.SingleOrDefault(t => t.Id == tileIndex);
                            bool isTileVisible = tileProperty == null || tileProperty.IsVisible;
                            var sourceRectangle = layer.GetTile(tileIndex);
                            layer.Tiles[x, y] = new Tile() { Index = tileIndex, TilesetName = tilesetName, IsVisible = isTileVisible, SourceRectangle = sourceRectangle };
                        }
                    }
            }
        }

        /// <summary>
        /// Updates run in this order: NPCs, chests, stairs, triggers, doors, player, then lights. Chests
        /// and triggers get the border offset before their update, because HasBackgroundTile shifts
        /// the map.
        /// </summary>
        public void Update(GameTime gameTime, Screen screen)
        {
            // Update NPCs
            var npcs = Database.NPCs.Where(x => x.Map == Name);
            // Only NPCs whose Map equals this map's Name are updated.
            foreach (var npc in npcs)
            {
                npc.Update(gameTime);
            }

            // Update Chests
            if (Database.Chests.ContainsKey(Name))
            {
                foreach (Chest chest in Database.Chests[Name])
                {
                    // The offset is set again each frame before the update, so it always follows
                    // the current OffsetX and OffsetY.
                    chest.OffsetPosition = new Vector2(OffsetX, OffsetY);
                    chest.Update(gameTime);
                }
            }

            // Update Stairs
            if (Database.Stairs.ContainsKey(Name))
            {
                foreach (Stair stair in Database.Stairs[Name])
                {
                    stair.Update(gameTime);
                }
            }

            // Update Triggers
            if (Database.Triggers.ContainsKey(Name))
            {
                foreach (Trigger trigger in Database.Triggers[Name])
                {
                    trigger.OffsetPosition = new Vector2(OffsetX, OffsetY);
                    trigger.Update(gameTime, screen);
                }
            }

            // Doors are shut, and block their doorway, only at night and midnight.
            if (Database.Doors.ContainsKey(Name))
            {
                foreach (var door in Database.Doors[Name])
                {
                    // Offsets are copied before the collision is applied or removed, so the door
                    // acts on its shifted cell.
                    door.OffsetX = OffsetX;
                    door.OffsetY = OffsetY;
                    if (Globals.Time.TimeOfDay == TimeOfDay.Midnight || Globals.Time.TimeOfDay == TimeOfDay.Night)
                        door.ApplyCollision();
                    else
                        door.RemoveCollision();
                }
            }

            // The player updates after the chests, stairs, triggers and doors, so it sees this
            // frame's door collision.
            Globals.Player.Update(gameTime);

            // Lights are taken from the object layers, not from the Lights list, so they update
            // even if LoadMapObjects was never called.
            var lightsLayer = ObjectLayers.Where(x => x.Name == "Lights");
            foreach (var objectLayer in lightsLayer)
            {
                var mapObjectLights = objectLayer.Objects.Where(x => x.Type == "Light");
                foreach (Light light in mapObjectLights)
                {
                    light.Update(gameTime);
                }
            }

            Globals.Player.Light.Update(gameTime);

            // The clock is paused on every cave, mine or town map and unpaused on any other,
            // before Globals.Time.Update runs.
            if (IsCave || IsMine || IsTown)
            {
                Globals.Time.IsPaused = true;
            }
            else
            {
                Globals.Time.IsPaused = false;
            }

            Globals.Time.Update(gameTime);

            foreach(var layer in Layers)
            {
                layer.Update(gameTime);
            }
            
            // Update Parallax
            if (ParallaxTexture != TextureNames.None)
            {
                // Moves by ParallaxDirection once per update, not scaled by elapsed time. With a
                // 256-pixel-wide texture, an X that drops below -256 jumps to 256, so X stays
                // within ±width.
                ParallaxPosition += ParallaxDirection;
                var parallax = Database.Textures[ParallaxTexture];
                if (ParallaxPosition.X < -parallax.Width)
                    ParallaxPosition = new Vector2(parallax.Width, ParallaxPosition.Y);

                if (ParallaxPosition.X > parallax.Width)
                    ParallaxPosition = new Vector2(-parallax.Width, ParallaxPosition.Y);

                if (ParallaxPosition.Y < -parallax.Height)
                    ParallaxPosition = new Vector2(ParallaxPosition.X, parallax.Height);

                if (ParallaxPosition.Y > parallax.Height)
                    ParallaxPosition = new Vector2(ParallaxPosition.X, -parallax.Height);
            }

            // Runs last so the fade lerps toward this frame's time-of-day colour.
            UpdateTransitions(gameTime);
        }

        void UpdateTransitions(GameTime gameTime)
        {
            // With no fade running, the tint simply tracks the time-of-day colour.
            if (!_transitioning)
            {
                _transitionColor = Globals.Time.TimeOfDayColor;
                return;
            }

            _transitionElapsed += gameTime.ElapsedGameTime.TotalMilliseconds;
            // Progress is elapsed milliseconds over 1000, so each fade lasts about one second.
            // After 500 ms the colour is halfway between its end colours.
            double progress = _transitionElapsed / 1000;

            if (_transitionState == 0)
            {
                _transitionColor = Color.Lerp(Color.Black, Globals.Time.TimeOfDayColor, (float)progress);
                if (progress > 1)
                {
                    _transitionState = 1;
                    // The fade-in ends by clearing _transitioning while leaving state 1, so the
                    // next Transition() call starts a fade-out.
                    _transitioning = false;
                    _transitionElapsed = 0;
                }
            }
            else if (_transitionState == 1)
            {
                _transitionColor = Color.Lerp(Globals.Time.TimeOfDayColor, Color.Black, (float)progress);
                if (progress > 1)
                {
                    // The fade-out ends without clearing _transitioning. With state back to 0 and
                    // elapsed at 0, the next update starts a fade-in from black, and the callback
                    // runs between the two fades.
                    _transitionState = 0;
                    _transitionElapsed = 0;

                    OnTransitionComplete?.Invoke();
                }
            }
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Reset at the start of each frame.
            FrameCounter.TilesDrawn = 0;

            // Draw Parallax
            if (ParallaxBackground != TextureNames.None)
            {
                // A batch of its own with no camera transform, so the background stays fixed on
                // screen behind the map.
                spriteBatch.Begin(blendState: BlendState.NonPremultiplied);
                spriteBatch.Draw(Database.Textures[ParallaxBackground], ParallaxBackgroundPosition, Color.White);
                spriteBatch.End();
            }

            // Map
            spriteBatch.Begin(samplerState: SamplerState.PointClamp, transformMatrix: Globals.Camera.TransformMatrix);

            // Layers are matched by name and drawn in a fixed order: Ground, the three Detail
            // layers, then InsideOverlay and Overlay after the sprites. A layer with any other
            // name, such as "Properties", is never drawn here.
            var groundLayer = Layers.Where(x => x.Name == "Ground");
            foreach (var layer in groundLayer)
            {
                layer.Draw(gameTime, spriteBatch, _transitionColor);
            }

            var detailLayer = Layers.Where(x => x.Name == "Detail");
            foreach (var layer in detailLayer)
            {
                layer.Draw(gameTime, spriteBatch, _transitionColor);
            }

            var detailLayer2 = Layers.Where(x => x.Name == "Detail2");
            foreach (var layer in detailLayer2)
            {
                layer.Draw(gameTime, spriteBatch, _transitionColor);
            }

            var detailLayer3 = Layers.Where(x => x.Name == "Detail3");
            foreach (var layer in detailLayer3)
            {
                layer.Draw(gameTime, spriteBatch, _transitionColor);
            }

            if (Database.Chests.ContainsKey(Name))
            {
                foreach (Chest chest in Database.Chests[Name])
                {
                    chest.OffsetPosition = new Vector2(OffsetX, OffsetY);
                    chest.Draw(gameTime, spriteBatch);
                }
            }

            // NPCs
            var npcs = Database.NPCs.Where(x => x.Map == Name && x.Position.Y <= Globals.Player.Position.Y && !x.IsFlying);
            foreach (var npc in npcs)
            {
                npc.Draw(gameTime, spriteBatch, _transitionColor);
            }

            if (Database.Doors.ContainsKey(Name))
            {
                foreach (var door in Database.Doors[Name])
                {
                    // Doors are drawn only at night and midnight, the same times Update gives them
                    // collision. Their offsets are refreshed here only when they are drawn.
                    if (Globals.Time.TimeOfDay == TimeOfDay.Midnight || Globals.Time.TimeOfDay == TimeOfDay.Night)
                    {
                        door.OffsetX = OffsetX;
                        door.OffsetY = OffsetY;
                        door.Draw(gameTime, spriteBatch);
                    }
                }
            }

            if (Database.Triggers.ContainsKey(Name))
            {
                // Only the TileTrigger subtype has a Draw here; other triggers are skipped.
                foreach(TileTrigger trigger in Database.Triggers[Name].OfType<TileTrigger>())
                {
                    trigger.Draw(gameTime, spriteBatch);
                }
            }

            Globals.Player.Draw(gameTime, spriteBatch, _transitionColor);

            npcs = Database.NPCs.Where(x => x.Map == Name && x.Position.Y > Globals.Player.Position.Y && !x.IsFlying);
            foreach (var npc in npcs)
            {
                npc.Draw(gameTime, spriteBatch, _transitionColor);
            }

            // Overlays
            var insideOverlayLayer = Layers.Where(x => x.Name == "InsideOverlay");
            foreach (var layer in insideOverlayLayer)
            {
                layer.Draw(gameTime, spriteBatch, _transitionColor);
            }

            var overlayLayer = Layers.Where(x => x.Name == "Overlay");
            foreach (var layer in overlayLayer)
            {
                layer.Draw(gameTime, spriteBatch, _transitionColor);
            }

            // Flying NPCs
            npcs = Database.NPCs.Where(x => x.Map == Name && x.IsFlying);
            foreach (var npc in npcs)
            {
                npc.Draw(gameTime, spriteBatch, _transitionColor);
            }

            // Mining point icon

            if (Globals.Player.IsFacingMiningPoint)
            {
                var texture = Database.Icons.Texture;
                var sourceRect = Database.Icons[IconNames.UsePickaxe];
                // A 34×34 icon placed 8 pixels right of the player's absolute position and half
                // the player tileset's height above it. If both facing flags are set, both icons
                // land on the same rectangle and the interaction icon is drawn on top.
                var destRect = new Rectangle((int)Globals.Player.AbsolutePosition.X + 8, (int)Globals.Player.AbsolutePosition.Y - Globals.Player.Tileset.Height / 2, 34, 34);
                spriteBatch.Draw(texture, destRect, sourceRect, _transitionColor);
            }

            if (Globals.Player.IsFacingInteraction)
            {
                var texture = Database.Icons.Texture;
                var sourceRect = Database.Icons[IconNames.Interaction];
                var destRect = new Rectangle((int)Globals.Player.AbsolutePosition.X + 8, (int)Globals.Player.AbsolutePosition.Y - Globals.Player.Tileset.Height / 2, 34, 34);
                spriteBatch.Draw(texture, destRect, sourceRect, _transitionColor);
            }

            // Called inside the camera-transformed batch, so anything drawn there uses world
            // coordinates.
            DrawDebug(gameTime, spriteBatch);

            spriteBatch.End();
        }

        public void DrawDebug(GameTime gameTime, SpriteBatch spriteBatch)
        {
        }


        /// <summary>
        /// Only caves and mines get a light map. The target is cleared to transparent, so any pixel
        /// no light reaches ends up black once DrawLights multiplies it in.
        /// </summary>
        public void RenderLights(GameTime gameTime, SpriteBatch spriteBatch, GraphicsDevice graphicsDevice)
        {
            if (!IsCave && !IsMine)
                return;

            // LightMap stays bound when this method returns. The caller must switch the render
            // target back before drawing the scene and calling DrawLights.
            graphicsDevice.SetRenderTarget(LightMap);
            graphicsDevice.Clear(Color.Transparent);
            // Additive blending makes overlapping lights add up to a brighter area. The camera
            // transform puts each light in screen space here, so DrawLights draws the map at the
            // origin with no transform.
            spriteBatch.Begin(blendState: BlendState.Additive, samplerState: SamplerState.PointClamp, transformMatrix: Globals.Camera.TransformMatrix);

            var objectLayer = ObjectLayers.Where(x => x.Name == "Lights");

            foreach (var layer in objectLayer)
            {
                var lights = layer.Objects.Where(x => x.Type == "Light");
                foreach (Light light in lights)
                {
                    light.Draw(gameTime, spriteBatch);
                }
            }

            Globals.Player.Light.Draw(gameTime, spriteBatch);

            spriteBatch.End();
        }

        public void DrawLights(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (!IsCave && !IsMine)
                return;

            // Draws the screen-sized light map once over the finished scene with the
            // multiplicative blend, darkening everything outside the lights.
            spriteBatch.Begin(sortMode: SpriteSortMode.Immediate, blendState: _lightBlendState);
            spriteBatch.Draw(LightMap, Vector2.Zero, Color.White);
            spriteBatch.End();
        }

        /// <summary>
        /// Always sets state 1, so the call starts a fade-out. The elapsed time is not reset, so a
        /// call during a fade-in continues from that fade's elapsed milliseconds. Passing false
        /// stops any fade, and the tint returns to the time-of-day colour on the next update.
        /// </summary>
        public void Transition(bool value = true)
        {
            _transitioning = value;
            _transitionState = 1;
        }

        /// <summary>
        /// Covers every NPC in the database, whatever its map. Each one is stopped and its world
        /// position is recomputed.
        /// </summary>
        public void UpdateNPCsPositions()
        {
            var npcs = Database.NPCs;
            foreach (NPC npc in npcs)
            {
                npc.IsMoving = false;
                npc.UpdateWorldPosition();
            }
        }

        #region Auto Settings

        /// <summary>
        /// Pads all four sides with the same tile index.
        /// </summary>
        public Map HasBackgroundTile(int index)
        {
            return HasBackgroundTile(index, index, index, index);
        }

        /// <summary>
        /// Grows every layer by one screen of tiles, half on each side, fills the margin of the
        /// Ground layer with the given indices and -1 on every other layer, and returns the map for
        /// chaining. Width and Height are replaced by the padded size, so a second call pads again
        /// and appends to Border again.
        /// </summary>
        public Map HasBackgroundTile(int top, int right, int bottom, int left)
        {
            int mapWidthInTiles = Globals.VirtualWidth / Globals.TileWidth;
            // Integer division: for a screen of 25 by 15 tiles and a 40×30 map, w is 65, h is 45,
            // OffsetX is 12 and OffsetY is 7. The bottom margin then runs from row 37 to 44, eight
            // rows against the top's seven.
            int mapHeightInTiles = Globals.VirtualHeight / Globals.TileHeight;

            int w = Width + mapWidthInTiles;
            int h = Height + mapHeightInTiles;

            OffsetX = mapWidthInTiles / 2;
            OffsetY = mapHeightInTiles / 2;

            for (int x = 0; x < w; ++x)
                for (int y = 0; y < OffsetY; ++y)
                {
                    Border.Add(new Vector2(x, y));
                }

            for (int x = 0; x < w; ++x)
                for (int y = OffsetY + Height; y < h; ++y)
                {
                    Border.Add(new Vector2(x, y));
                }

            for (int x = 0; x < OffsetX; ++x)
                for (int y = 0; y < h; ++y)
                {
                    Border.Add(new Vector2(x, y));
                }

            for (int x = OffsetX + Width; x < w; ++x)
                for (int y = 0; y < h; ++y)
                {
                    Border.Add(new Vector2(x, y));
                }

            // The sides are filled top, bottom, left, right. The left and right passes run over
            // the full height, so the corner cells end with the left and right indices.
            foreach (var layer in Layers)
            {
                var data = new int[w, h];
                var tiles = new Tile[w, h];
                for (int y = 0; y < OffsetY; ++y)
                    for (int x = 0; x < w; ++x)
                    {
                        if (layer.Name == "Ground")
                        {
                            data[x, y] = top;
                            if (top > -1)
                            {
                                string tilesetName = layer.GetTilesetName(top);
                                var tileProperty = Database.TileProperties.SingleOrDefault(t => t.Id == top);
                                bool isTileVisible = tileProperty == null || tileProperty.IsVisible;
                                var sourceRectangle = layer.GetTile(top);
                                tiles[x, y] = new Tile() { Index = top, TilesetName = tilesetName, IsVisible = isTileVisible, SourceRectangle = sourceRectangle };
                            }
                        }
                        else
                        {
                            // Non-Ground layers get -1 in the margin, and their Tiles there stay
                            // null, so they draw nothing outside the original map.
                            data[x, y] = -1;
                        }
                    }

                // Starting at OffsetY + Height covers the extra row left over when the screen
                // height in tiles is odd. The right-hand loop below does the same with its extra
                // column.
                for (int y = OffsetY + Height; y < h; ++y)
                    for (int x = 0; x < w; ++x)
                    {
                        if (layer.Name == "Ground")
                        {
                            data[x, y] = bottom;
                            if (bottom > -1)
                            {
                                string tilesetName = layer.GetTilesetName(bottom);
                                var tileProperty = Database.TileProperties.SingleOrDefault(t => t.Id == bottom);
                                bool isTileVisible = tileProperty == null || tileProperty.IsVisible;
                                var sourceRectangle = layer.GetTile(bottom);
                                tiles[x, y] = new Tile() { Index = bottom, TilesetName = tilesetName, IsVisible = isTileVisible, SourceRectangle = sourceRectangle };
                            }
                        }
                        else
                        {
                            data[x, y] = -1;
                        }
                    }

                for (int y = 0; y < h; ++y)
                    for (int x = 0; x < OffsetX; ++x)
                    {
                        if (layer.Name == "Ground")
                        {
                            data[x, y] = left;
                            if (left > -1)
                            {
                                string tilesetName = layer.GetTilesetName(left);
                                var tileProperty = Database.TileProperties.SingleOrDefault(t => t.Id == left);
                                bool isTileVisible = tileProperty == null || tileProperty.IsVisible;
                                var sourceRectangle = layer.GetTile(left);
                                tiles[x, y] = new Tile() { Index = left, TilesetName = tilesetName, IsVisible = isTileVisible, SourceRectangle = sourceRectangle };
                            }
                        }
                        else
                        {
                            data[x, y] = -1;
                        }
                    }

                for (int y = 0; y < h; ++y)
                    for (int x = OffsetX + Width; x < w; ++x)
                    {
                        if (layer.Name == "Ground")
                        {
                            data[x, y] = right;
                            if (right > -1)
                            {
                                string tilesetName = layer.GetTilesetName(right);
                                var tileProperty = Database.TileProperties.SingleOrDefault(t => t.Id == right);
                                bool isTileVisible = tileProperty == null || tileProperty.IsVisible;
                                var sourceRectangle = layer.GetTile(right);
                                tiles[x, y] = new Tile() { Index = right, TilesetName = tilesetName, IsVisible = isTileVisible, SourceRectangle = sourceRectangle };
                            }
                        }
                        else
                        { 
                            data[x, y] = -1;
                        }
                    }

                var oldData = layer.Data;
                // Copies the original layer into the middle of the padded grid.
                for (int y = OffsetY; y < OffsetY + Height; ++y)
                {
                    for (int x = OffsetX; x < OffsetX + Width; ++x)
                    {
                        // The old Data must be at least Width × Height in [x, y] order, or this
                        // indexing throws.
                        data[x, y] = oldData[x - OffsetX, y - OffsetY];
                        int tileIndex = data[x, y];
                        if (tileIndex > -1)
                        {
                            string tilesetName = layer.GetTilesetName(tileIndex);
                            var tileProperty = Database.TileProperties.SingleOrDefault(t => t.Id == tileIndex);
                            bool isTileVisible = tileProperty == null || tileProperty.IsVisible;
                            var sourceRectangle = layer.GetTile(tileIndex);
                            tiles[x, y] = new Tile() { Index = tileIndex, TilesetName = tilesetName, IsVisible = isTileVisible, SourceRectangle = sourceRectangle };
                        }
                    }
                }

                // Data and Tiles are replaced together, so LoadTiles is not needed afterwards for
                // these layers.
                layer.Data = data;

                layer.Tiles = tiles;
            }

            Width = w;
            Height = h;

            return this;
        }

        public Map HasExitTrigger()
        {
            // Reads ExitPosition now, so ExitPoint must come earlier in the chain. Otherwise the
            // stair leads to (-1, -1), facing south.
            ExitTrigger = new Stair().GoesTo(MapNames.World, ExitPosition).Facing(ExitFacingDirection);
            return this;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Fluent setters: each one changes a field and returns this map so calls can be chained.
        /// </summary>
        public Map IsATown()
        {
            IsTown = true;
            return this;
        }

        public Map IsACave()
        {
            IsCave = true;
            return this;
        }

        public Map IsAMine()
        {
            // A mine is also marked as a dungeon.
            IsMine = true;
            IsDungeon = true;
            return this;
        }

        public Map IsAnInterior(bool value = true)
        {
            IsInterior = value;
            return this;
        }

        public Map IsADungeon()
        {
            IsDungeon = true;
            return this;
        }

        public Map HasParallaxBackground(TextureNames parallaxBackground)
        {
            // Resets the background's position to the origin as well as setting its texture.
            ParallaxBackgroundPosition = Vector2.Zero;
            ParallaxBackground = parallaxBackground;
            return this;
        }

        public Map HasName(MapNames name)
        {
            Name = name;
            return this;
        }

        public Map IsFoundAt(int x, int y)
        {
            OverworldPosition = new Vector2(x, y);
            return this;
        }

        public Map ExitPoint(int x, int y, FacingDirections facingDirection = FacingDirections.South)
        {
            ExitPosition = new Vector2(x, y);
            ExitFacingDirection = facingDirection;
            return this;
        }

        public Map HasAmbientSound(string soundEffectName)
        {
            // Appends, so the same name added twice is played twice by OnOpen.
            AmbientSoundEffects.Add(soundEffectName);
            return this;
        }

        public Map HasParallax(TextureNames texture, Vector2 direction)
        {
            ParallaxTexture = texture;
            ParallaxDirection = direction;
            return this;
        }

        public Map HasSong(string songName)
        {
            Song = songName;
            return this;
        }

        #endregion

        #region Actions

        /// <summary>
        /// Stops all sound effects only when Globals.PreviousMap differs from Globals.CurrentMap.
        /// Every ambient effect then starts looping at volume 0.33, and the song, if one is set, is
        /// played on repeat.
        /// </summary>
        public void OnOpen()
        {
            if (Globals.PreviousMap != Globals.CurrentMap)
            {
                Database.AudioManager.StopAllSoundEffects();
            }

            foreach (var soundEffect in AmbientSoundEffects)
            {
                Database.AudioManager.PlaySoundEffect(soundEffect, 0.33f, true);
            }

            if (!string.IsNullOrEmpty(Song))
            {
                Database.AudioManager.PlaySong(Song, isRepeating: true);
            }
        }

        #endregion

        /// <summary>
        /// Whether this map's "Properties" layer (where doors put their collision too) marks the
        /// cell with the property; the player and the townsfolk walk by it.
        /// </summary>
        public bool HasTileProperty(Vector2 tile, Func<TileProperty, bool> property)
        {
            foreach (var layer in Layers.Where(l => l.Name == "Properties"))
            {
                // The cell is read from Data, not Tiles, so it works before LoadTiles has run.
                // Coordinates are truncated to int, and a cell outside the grid throws.
                var index = layer.Data[(int)tile.X, (int)tile.Y];
                // Any is used rather than SingleOrDefault, so tile properties that share an Id are
                // each tested. The first Properties layer with a match returns true.
                if (index > -1 && Database.TileProperties.Any(t => t.Id == index && property(t)))
                    return true;
            }

            return false;
        }

        public void AddLayer(MapLayer layer)
        {
            // The layer keeps references to the map's own lists, not copies, so tilesets added to
            // the map later are visible to every layer already added.
            layer.TilesetNames = Tilesets;
            layer.TilesetStartIndex = TilesetStartIndex;
            Layers.Add(layer);
        }
    }
}
