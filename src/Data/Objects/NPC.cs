using ElysiumSkies.Common.Maps;
using ElysiumSkies.Common.Sprites;
using ElysiumSkies.Common.Tiles;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System.Linq;

namespace ElysiumSkies.Common.Data.Objects
{
    /// <summary>
    /// A townsperson or creature that lives on one map. Position is in tiles of the padded map
    /// (the same space as the player's), AbsolutePosition in pixels. Walkers step one tile at a
    /// time through their pattern and are blocked by the player and by collision tiles.
    /// </summary>
    public class NPC
    {
        /// <summary>
        /// Frame lists per facing direction, taken from the animation set.
        /// </summary>
        protected Dictionary<FacingDirections, List<int>> _tiles;
        protected int _animationIndex;
        protected int _patternIndex;

        private Dictionary<string, List<string>> _dialogs;
        private double _patternElapsed;
        private double _animationElapsed;

        /// <summary>
        /// Pixels a walker glides per update when ClassicNPCMovement is off.
        /// </summary>
        private const float WalkSpeed = 2f;

        public string Name { get; set; }
        public MapNames Map { get; set; }
        public Vector2 Position { get; set; }
        public Vector2 AbsolutePosition { get; set; }
        public int PixelOffsetX { get; set; }
        public int PixelOffsetY { get; set; }
        public FacingDirections FacingDirection { get; set; }
        public SpriteSheet Tileset { get; set; }

        /// <summary>
        /// Milliseconds between pattern updates; UpdatePattern runs at most once per update.
        /// </summary>
        public double PatternTick { get; set; }

        public bool IsMoving { get; set; }
        public bool IsFlying { get; set; }
        public bool IsAsleep { get; set; }
        public bool IsVisible { get; set; }
        public bool IsTalking { get; set; }

        public bool IsMerchant { get; set; }
        public List<IDroppable> Wares { get; set; }
        public bool IsInnKeeper { get; set; }
        public int ServiceCost { get; set; }

        /// <summary>
        /// A copy of the dialog chosen by ChangeDialog, so ReplaceDialog never alters the stored
        /// lines.
        /// </summary>
        public List<string> CurrentDialog { get; private set; }

        public int TileIndex => _tiles[FacingDirection][_animationIndex];

        /// <summary>
        /// True while the NPC is awake, visible, has something to say and the player stands next
        /// to it on its map, or faces it across a counter tile.
        /// </summary>
        public bool CanInteractWith
        {
            get
            {
                if (!IsVisible || IsAsleep || !_dialogs.ContainsKey("Default"))
                    return false;
                if (Globals.CurrentMap == null || Globals.CurrentMap.Name != Map || Globals.Player == null)
                    return false;

                var offset = Position - Globals.Player.Position;
                if (System.Math.Abs(offset.X) + System.Math.Abs(offset.Y) == 1)
                    return true;

                var facing = Step(Globals.Player.FacingDirection);
                return offset == facing * 2 && Globals.CurrentMap.HasTileProperty(Globals.Player.Position + facing, t => t.IsCounter);
            }
        }

        public NPC()
        {
            _dialogs = new Dictionary<string, List<string>>();
            _tiles = new Dictionary<FacingDirections, List<int>>();
            CurrentDialog = new List<string>();
            IsVisible = true;
            PatternTick = 500;
        }

        /// <summary>
        /// Places the NPC on a tile, with its pixel position on that tile.
        /// </summary>
        public void SetMapPosition(int x, int y)
        {
            Position = new Vector2(x, y);
            AbsolutePosition = new Vector2(x * Globals.TileWidth, y * Globals.TileHeight);
        }

        public NPC WithAnimationSet(TileAnimationSet animationSet)
        {
            _tiles = animationSet.Tiles;
            _animationIndex = 0;
            return this;
        }

        public void AddDialog(string name, List<string> dialog)
        {
            _dialogs[name] = dialog;
        }

        public void ChangeDialog(string name)
        {
            CurrentDialog = new List<string>(_dialogs[name]);
        }

        /// <summary>
        /// Replaces the %KEY% token in each line of the current dialog.
        /// </summary>
        public void ReplaceDialog(string key, string value)
        {
            for (int i = 0; i < CurrentDialog.Count; i++)
            {
                CurrentDialog[i] = CurrentDialog[i].Replace($"%{key}%", value);
            }
        }

        /// <summary>
        /// Starts a conversation from the default dialog.
        /// </summary>
        public void Talk()
        {
            IsTalking = true;
            ChangeDialog("Default");
        }

        public void FacePlayer()
        {
            var offset = Globals.Player.Position - Position;
            if (System.Math.Abs(offset.X) > System.Math.Abs(offset.Y))
                FacingDirection = offset.X > 0 ? FacingDirections.East : FacingDirections.West;
            else
                FacingDirection = offset.Y > 0 ? FacingDirections.South : FacingDirections.North;
        }

        /// <summary>
        /// True when the player stands on the tile one step away.
        /// </summary>
        public bool IsPlayerBlocking(Vector2 step)
        {
            return Globals.CurrentMap != null && Globals.CurrentMap.Name == Map && Globals.Player.Position == Position + step;
        }

        /// <summary>
        /// Turns towards the step and takes it unless the player or a collision tile is in the way.
        /// A zero step (a wait) always succeeds. Classic movement jumps to the tile; otherwise the
        /// NPC glides there over the next updates.
        /// </summary>
        public bool Move(Vector2 step)
        {
            if (step == Vector2.Zero)
                return true;

            FacingDirection = step.X > 0 ? FacingDirections.East : step.X < 0 ? FacingDirections.West : step.Y > 0 ? FacingDirections.South : FacingDirections.North;

            var target = Position + step;
            if (IsPlayerBlocking(step) || Globals.CurrentMap.HasTileProperty(target, t => t.IsCollision))
                return false;

            Position = target;
            if (Globals.ClassicNPCMovement)
            {
                AbsolutePosition = new Vector2(target.X * Globals.TileWidth, target.Y * Globals.TileHeight);
                _animationIndex = (_animationIndex + 1) % _tiles[FacingDirection].Count;
            }
            else
            {
                IsMoving = true;
            }

            return true;
        }

        /// <summary>
        /// Finishes a glide first; otherwise runs the pattern every PatternTick ms unless talking.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
            if (IsMoving)
            {
                var target = new Vector2(Position.X * Globals.TileWidth, Position.Y * Globals.TileHeight);
                var delta = target - AbsolutePosition;
                if (delta.Length() <= WalkSpeed)
                {
                    AbsolutePosition = target;
                    IsMoving = false;
                    _animationIndex = 0;
                    return;
                }

                AbsolutePosition += Vector2.Normalize(delta) * WalkSpeed;
                _animationElapsed += gameTime.ElapsedGameTime.TotalMilliseconds;
                if (_animationElapsed >= 125)
                {
                    _animationElapsed = 0;
                    _animationIndex = (_animationIndex + 1) % _tiles[FacingDirection].Count;
                }
                return;
            }

            if (IsTalking)
                return;

            _patternElapsed += gameTime.ElapsedGameTime.TotalMilliseconds;
            if (_patternElapsed >= PatternTick)
            {
                _patternElapsed = 0;
                UpdatePattern(gameTime);
            }
        }

        /// <summary>
        /// Takes the next step of the NPC's route. The base NPC stands still.
        /// </summary>
        public virtual void UpdatePattern(GameTime gameTime)
        {
        }

        /// <summary>
        /// Moves the NPC where it belongs at the current time of day. The base NPC stays put.
        /// </summary>
        public virtual void UpdateWorldPosition()
        {
        }

        /// <summary>
        /// Stops any glide and restarts the route.
        /// </summary>
        public virtual void Reset()
        {
            IsMoving = false;
            _patternIndex = 0;
        }

        /// <summary>
        /// Sprites taller than a tile are lifted so their feet rest on the tile.
        /// </summary>
        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch, Color tint)
        {
            if (!IsVisible)
                return;

            var x = AbsolutePosition.X;
            var y = AbsolutePosition.Y - (Tileset.Height - Globals.TileHeight);
            var destination = new Rectangle((int)x + PixelOffsetX, (int)y + PixelOffsetY, Tileset.Width, Tileset.Height);
            spriteBatch.Draw(Tileset.Texture, destination, Tileset[TileIndex], tint);
        }

        private static Vector2 Step(FacingDirections direction)
        {
            switch (direction)
            {
                case FacingDirections.North: return new Vector2(0, -1);
                case FacingDirections.South: return new Vector2(0, 1);
                case FacingDirections.West: return new Vector2(-1, 0);
                default: return new Vector2(1, 0);
            }
        }
    }
}
