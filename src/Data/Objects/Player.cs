using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Lights;
using ElysiumSkies.Common.Maps;
using ElysiumSkies.Common.Math;
using ElysiumSkies.Common.Models.Armors;
using ElysiumSkies.Common.Models.Shields;
using ElysiumSkies.Common.Models.Weapons;
using ElysiumSkies.Common.Sprites;
using ElysiumSkies.Common.Tiles;
using ElysiumSkies.Common.Time;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Common.Data.Objects
{
    /// <summary>
    /// The hero: stats, possessions and the walker on the map. Position is in tiles, map offset
    /// included; AbsolutePosition is the sprite's top-left pixel, with sprites taller than a tile
    /// raised so their feet rest on the tile.
    /// </summary>
    public class Player : ITargetable
    {
        /// <summary>
        /// Milliseconds a step from one tile to the next takes on screen.
        /// </summary>
        private const double StepTime = 200;

        /// <summary>
        /// Milliseconds each walking frame shows.
        /// </summary>
        private const double AnimationDelay = 250;

        private TileAnimationSet _animationSet;
        private int _animationIndex;
        private double _animationElapsed;

        public string Name { get; set; }
        public Gender Gender { get; set; }
        public int Level { get; set; }
        public int Experience { get; set; }
        public int HP { get; set; }
        public int MaxHP { get; set; }
        public int MP { get; set; }
        public int MaxMP { get; set; }

        /// <summary>
        /// Attack and Defense are the totals UpdateStats makes from the base values (the ones
        /// saved) and the equipped weapon, armor and shield.
        /// </summary>
        public int BaseAttack { get; set; }
        public int BaseDefense { get; set; }
        public int Attack { get; set; }
        public int Defense { get; set; }
        public int Gold { get; set; }

        public List<Item> Items { get; set; }
        public List<Weapon> Weapons { get; set; }
        public List<Armor> Armor { get; set; }
        public List<Shield> Shields { get; set; }
        public List<Spell> Spells { get; set; }

        public Vector2 Position { get; set; }
        public Vector2 AbsolutePosition { get; set; }
        public FacingDirections FacingDirection { get; set; }
        public bool IsMoving { get; set; }
        public SpriteSheet Tileset { get; set; }
        public Light Light { get; set; }

        public int X => (int)Position.X;
        public int Y => (int)Position.Y;

        public Weapon WeaponEquipped => Weapons.FirstOrDefault(x => x.IsEquipped);
        public Armor ArmorEquipped => Armor.FirstOrDefault(x => x.IsEquipped);
        public Shield ShieldEquipped => Shields.FirstOrDefault(x => x.IsEquipped);

        /// <summary>
        /// What a merchant will buy: sellable possessions that are not equipped.
        /// </summary>
        public List<IDroppable> Wares =>
            Items.Where(x => x.CanSell).Cast<IDroppable>()
                 .Concat(Weapons.Where(x => x.CanSell && !x.IsEquipped))
                 .Concat(Armor.Where(x => x.CanSell && !x.IsEquipped))
                 .Concat(Shields.Where(x => x.CanSell && !x.IsEquipped))
                 .ToList();

        public bool HasTorch => Items.Any(x => x.Id == ItemNames.Torch);
        public bool HasPickaxe => Items.Any(x => x.Id == ItemNames.Pickaxe);
        public bool HasBetwixtWand => Items.Any(x => x.Id == ItemNames.BetwixtWand);
        public bool HasWindWalkerBoots => Items.Any(x => x.Id == ItemNames.WindwalkerBoots);
        public bool HasNorthWindSigil => Items.Any(x => x.Id == ItemNames.NorthWindSigil);
        public bool HasSouthWindSigil => Items.Any(x => x.Id == ItemNames.SouthWindSigil);
        public bool HasEastWindSigil => Items.Any(x => x.Id == ItemNames.EastWindSigil);
        public bool HasWestWindSigil => Items.Any(x => x.Id == ItemNames.WestWindSigil);

        /// <summary>
        /// The wooden shield carries the sigil icon.
        /// </summary>
        public bool HasSigilShield => Shields.Any(x => x.Id == ShieldNames.WoodenShield);
        public bool HasShieldOfTheWinds => Shields.Any(x => x.Id == ShieldNames.ShieldOfTheWinds);

        public bool IsFacingMiningPoint => FacingMiningPoint();
        public bool IsFacingInteraction => FacingInteraction();

        /// <summary>
        /// A new level 1 hero wearing fists, clothes and no shield.
        /// </summary>
        public Player()
        {
            Level = 1;
            BaseAttack = 5;
            BaseDefense = 5;
            Items = new List<Item>();
            Weapons = new List<Weapon> { new Fist { Owner = this, IsEquipped = true } };
            Armor = new List<Armor> { new Clothes { Owner = this, IsEquipped = true } };
            Shields = new List<Shield> { new NoneShield { Owner = this, IsEquipped = true } };
            Spells = new List<Spell>();
            FacingDirection = FacingDirections.South;
            Light = new Light { Name = "PlayerLight", Color = Color.White };

            UpdateStats();
        }

        /// <summary>
        /// Restores the hero and the game state the save file holds, in the order SaveFile.Save
        /// writes it; the saved map becomes the current map.
        /// </summary>
        public Player(SaveFile saveFile) : this()
        {
            Name = saveFile.PlayerName;
            Gender = saveFile.Gender == "Female" ? Gender.Female : Gender.Male;
            // Both genders walk with the Player001 animation set, as a new hero does.
            Tileset = Database.Tilesets[Gender == Gender.Female ? "Player002" : "Player001"];
            WithAnimationSet(Database.TileAnimationSet("Player001"));

            if (!string.IsNullOrEmpty(saveFile.Timestamp))
                Globals.RunningTime = TimeSpan.Parse(saveFile.Timestamp, CultureInfo.InvariantCulture);

            if (!string.IsNullOrEmpty(saveFile.Map))
                Globals.ChangeMap((MapNames)Enum.Parse(typeof(MapNames), saveFile.Map));

            if (!string.IsNullOrEmpty(saveFile.Position))
            {
                var position = saveFile.Position.Split(',');
                Position = new Vector2(float.Parse(position[0], CultureInfo.InvariantCulture) + Globals.CurrentMap.OffsetX,
                                       float.Parse(position[1], CultureInfo.InvariantCulture) + Globals.CurrentMap.OffsetY);
            }

            var hp = saveFile.HP.Split('/');
            HP = Convert.ToInt32(hp[0]);
            MaxHP = Convert.ToInt32(hp[1]);
            var mp = saveFile.MP.Split('/');
            MP = Convert.ToInt32(mp[0]);
            MaxMP = Convert.ToInt32(mp[1]);
            Gold = Convert.ToInt32(saveFile.Gold);
            Experience = Convert.ToInt32(saveFile.Experience);
            Level = Convert.ToInt32(saveFile.Level);
            BaseAttack = Convert.ToInt32(saveFile.Attack);
            BaseDefense = Convert.ToInt32(saveFile.Defense);

            if (!string.IsNullOrEmpty(saveFile.Steps))
                Globals.Steps = Convert.ToInt32(saveFile.Steps);

            if (Enum.TryParse(saveFile.TimeOfDay, out TimeOfDay timeOfDay))
                Globals.Time.SetTimeOfDay(timeOfDay);

            Weapons = Names(saveFile.Weapons).Select(n => Database.Weapons.First(x => x.Name == n).Clone<Weapon>()).ToList();
            Armor = Names(saveFile.Armor).Select(n => Database.Armors.First(x => x.Name == n).Clone<Armor>()).ToList();
            Shields = Names(saveFile.Shields).Select(n => Database.Shields.First(x => x.Name == n).Clone<Shield>()).ToList();
            Items = Names(saveFile.Items).Select(n => Database.Items.First(x => x.Name == n).Clone<Item>()).ToList();
            Spells = Names(saveFile.Spells).Select(n => Database.Spells.First(x => x.Name == n).Clone<Spell>()).ToList();

            Weapons.ForEach(x => x.Owner = this);
            Armor.ForEach(x => x.Owner = this);
            Shields.ForEach(x => x.Owner = this);

            // Save marks the equipped piece by name, so the first of that name is equipped again.
            var weapon = Weapons.FirstOrDefault(x => x.Name == saveFile.WeaponEquipped);
            if (weapon != null) weapon.IsEquipped = true;
            var armor = Armor.FirstOrDefault(x => x.Name == saveFile.ArmorEquipped);
            if (armor != null) armor.IsEquipped = true;
            var shield = Shields.FirstOrDefault(x => x.Name == saveFile.ShieldEquipped);
            if (shield != null) shield.IsEquipped = true;

            // Chest and merit flags stand for the entries sorted by Id, as Save writes them.
            var chests = Names(saveFile.Chests).ToList();
            var index = 0;
            foreach (var chest in Database.Chests.SelectMany(x => x.Value).OrderBy(x => x.Id))
            {
                if (index < chests.Count) chest.IsOpened = chests[index] == "1";
                index++;
            }

            if (saveFile.WorldState != null)
                WorldState.SetState(saveFile.WorldState.Split(','));

            var merits = Names(saveFile.Merits).ToList();
            index = 0;
            foreach (var merit in Database.Merits.OrderBy(x => x.Id))
            {
                if (index < merits.Count) merit.IsUnlocked = merits[index] == "1";
                index++;
            }

            var regions = Names(saveFile.KnownRegions).ToList();
            for (var i = 0; i < regions.Count && i < Database.KnownRegions.Count; i++)
            {
                Database.KnownRegions[i] = regions[i] == "1";
            }

            AbsolutePosition = PixelPosition;
            UpdateStats();
        }

        /// <summary>
        /// The comma-separated entries of a saved line; an empty or missing line has none.
        /// </summary>
        private static IEnumerable<string> Names(string line)
        {
            return string.IsNullOrEmpty(line) ? Enumerable.Empty<string>() : line.Split(',');
        }

        public Player WithAnimationSet(TileAnimationSet animationSet)
        {
            _animationSet = animationSet;
            return this;
        }

        /// <summary>
        /// The frame of the walking cycle for the way the player faces.
        /// </summary>
        private int TileIndex
        {
            get
            {
                var tiles = _animationSet.Tiles[FacingDirection];
                return tiles[_animationIndex % tiles.Count];
            }
        }

        /// <summary>
        /// Where the sprite's top-left sits when standing on Position.
        /// </summary>
        private Vector2 PixelPosition =>
            new Vector2(Position.X * Globals.TileWidth, Position.Y * Globals.TileHeight - (Tileset.Height - Globals.TileHeight));

        /// <summary>
        /// Attack and Defense from the base values and the equipment; HP and MP are kept within
        /// their maxima.
        /// </summary>
        public void UpdateStats()
        {
            Attack = BaseAttack + (WeaponEquipped?.Power ?? 0);
            Defense = BaseDefense + (ArmorEquipped?.Defense ?? 0) + (ShieldEquipped?.Defense ?? 0);

            if (HP > MaxHP) HP = MaxHP;
            if (MP > MaxMP) MP = MaxMP;
        }

        /// <summary>
        /// Raises the level by one, adds rolled gains to HP, MP, attack and defense, and learns the
        /// spell acquired at the new level, if any.
        /// </summary>
        public LevelUpResult LevelUp()
        {
            Level++;

            var result = new LevelUpResult
            {
                Level = Level,
                HPGained = Globals.Dice.Roll(Dice.D8),
                MPGained = Globals.Dice.Roll(Dice.D6),
                AttackGained = Globals.Dice.Roll(Dice.D4),
                DefenseGained = Globals.Dice.Roll(Dice.D4)
            };

            MaxHP += result.HPGained;
            HP += result.HPGained;
            MaxMP += result.MPGained;
            MP += result.MPGained;
            BaseAttack += result.AttackGained;
            BaseDefense += result.DefenseGained;

            var spell = Database.Spells.FirstOrDefault(x => x.LevelAcquired == Level);
            if (spell != null && Spells.All(x => x.Id != spell.Id))
            {
                result.SpellLearned = spell.Clone<Spell>();
                Spells.Add(result.SpellLearned);
            }

            UpdateStats();
            return result;
        }

        /// <summary>
        /// Adds a copy of a bought or found item to the matching list; equipment arrives
        /// unequipped.
        /// </summary>
        public void AddToInventory(IDroppable droppable)
        {
            switch (droppable)
            {
                case Weapon weapon:
                    var newWeapon = weapon.Clone<Weapon>();
                    newWeapon.IsEquipped = false;
                    newWeapon.Owner = this;
                    Weapons.Add(newWeapon);
                    break;
                case Armor armor:
                    var newArmor = armor.Clone<Armor>();
                    newArmor.IsEquipped = false;
                    newArmor.Owner = this;
                    Armor.Add(newArmor);
                    break;
                case Shield shield:
                    var newShield = shield.Clone<Shield>();
                    newShield.IsEquipped = false;
                    newShield.Owner = this;
                    Shields.Add(newShield);
                    break;
                case Item item:
                    Items.Add(item.Clone<Item>());
                    break;
            }
        }

        public void RemoveFromInventory(IDroppable droppable)
        {
            switch (droppable)
            {
                case Weapon weapon:
                    Weapons.Remove(weapon);
                    break;
                case Armor armor:
                    Armor.Remove(armor);
                    break;
                case Shield shield:
                    Shields.Remove(shield);
                    break;
                case Item item:
                    Items.Remove(item);
                    break;
            }
        }

        /// <summary>
        /// Turns toward the step and takes it unless the tile is blocked; a step into the border
        /// leaves by the map's exit, and a step already under way ignores the call. Each step taken
        /// counts in Globals.Steps.
        /// </summary>
        public void Move(int x, int y)
        {
            if (IsMoving || (x == 0 && y == 0))
                return;

            if (x < 0) FacingDirection = FacingDirections.West;
            else if (x > 0) FacingDirection = FacingDirections.East;
            else if (y < 0) FacingDirection = FacingDirections.North;
            else FacingDirection = FacingDirections.South;

            var destination = Position + new Vector2(x, y);
            var map = Globals.CurrentMap;

            // Walking off the map into its border takes the map's exit to the world, if it has one.
            if (map.Border.Contains(destination) && map.ExitPosition.X >= 0)
            {
                (map.ExitTrigger ?? map.HasExitTrigger().ExitTrigger).Trigger(map);
                return;
            }

            if (IsBlocked(destination))
                return;

            Position = destination;
            IsMoving = true;
            Globals.Steps++;
        }

        /// <summary>
        /// Off the map, the border padding, a collision tile and a visible walking NPC all block.
        /// </summary>
        private bool IsBlocked(Vector2 tile)
        {
            var map = Globals.CurrentMap;

            if (tile.X < 0 || tile.Y < 0 || tile.X >= map.Width || tile.Y >= map.Height)
                return true;

            if (map.Border.Contains(tile))
                return true;

            if (Globals.CurrentMap.HasTileProperty(tile, x => x.IsCollision))
                return true;

            return Database.NPCs.Any(x => x.Map == map.Name && x.IsVisible && !x.IsFlying && x.Position == tile);
        }

        /// <summary>
        /// The tile in front of the player.
        /// </summary>
        private Vector2 FacingTile
        {
            get
            {
                switch (FacingDirection)
                {
                    case FacingDirections.West: return Position + new Vector2(-1, 0);
                    case FacingDirections.East: return Position + new Vector2(1, 0);
                    case FacingDirections.North: return Position + new Vector2(0, -1);
                    default: return Position + new Vector2(0, 1);
                }
            }
        }

        public void FaceNPC(NPC npc)
        {
            var difference = npc.Position - Position;

            if (System.Math.Abs(difference.X) > System.Math.Abs(difference.Y))
                FacingDirection = difference.X < 0 ? FacingDirections.West : FacingDirections.East;
            else
                FacingDirection = difference.Y < 0 ? FacingDirections.North : FacingDirections.South;
        }

        /// <summary>
        /// True with a pickaxe in hand and a minable tile in front.
        /// </summary>
        public bool FacingMiningPoint()
        {
            var tile = FacingTile;
            var map = Globals.CurrentMap;

            if (!HasPickaxe || tile.X < 0 || tile.Y < 0 || tile.X >= map.Width || tile.Y >= map.Height)
                return false;

            return Globals.CurrentMap.HasTileProperty(tile, x => x.IsMinable);
        }

        /// <summary>
        /// True when an unopened chest is in front, or the player stands on a trigger that can
        /// still be activated.
        /// </summary>
        public bool FacingInteraction()
        {
            var map = Globals.CurrentMap;
            var offset = new Vector2(map.OffsetX, map.OffsetY);

            if (Database.Chests.ContainsKey(map.Name) &&
                Database.Chests[map.Name].Any(x => !x.IsOpened && x.Position + offset == FacingTile))
                return true;

            if (Database.Triggers.ContainsKey(map.Name))
            {
                var triggers = Database.Triggers[map.Name];
                if (triggers.OfType<DialogTrigger>().Any(x => x.CanInteractWith && !x.IsActivated) ||
                    triggers.OfType<TileTrigger>().Any(x => x.CanInteractWith && !x.IsActivated))
                    return true;
            }

            return false;
        }

        public void UsePickaxe()
        {
            Items.First(x => x.Id == ItemNames.Pickaxe).Use(this);
        }

        public void PlaySoundAttack()
        {
            WeaponEquipped.PlaySoundAttack();
        }

        public void PlaySoundMiss()
        {
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Miss);
        }

        /// <summary>
        /// Walks the sprite toward its tile, steps the walking frames, keeps the light on the
        /// player and the camera on the player.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            var target = PixelPosition;
            var elapsed = gameTime.ElapsedGameTime.TotalMilliseconds;

            if (IsMoving)
            {
                var step = (float)(elapsed / StepTime) * Globals.TileWidth;
                var distance = target - AbsolutePosition;

                if (distance.Length() <= step)
                {
                    AbsolutePosition = target;
                    IsMoving = false;
                }
                else
                {
                    AbsolutePosition += Vector2.Normalize(distance) * step;
                }
            }
            else
            {
                AbsolutePosition = target;
            }

            _animationElapsed += elapsed;
            if (_animationElapsed >= AnimationDelay)
            {
                _animationElapsed = 0;
                _animationIndex++;
            }

            Light.Position = AbsolutePosition + new Vector2(Tileset.Width / 2f, Tileset.Height / 2f);
            Globals.Camera.Position = AbsolutePosition;
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Color tint)
        {
            var destination = new Rectangle((int)AbsolutePosition.X, (int)AbsolutePosition.Y, Tileset.Width, Tileset.Height);
            spriteBatch.Draw(Tileset.Texture, destination, Tileset[TileIndex], tint);
        }
    }
}
