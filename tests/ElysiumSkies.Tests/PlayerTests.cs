/*
 * Checks the player's levelling, equipment, inventory, movement and save round trip against a
 * small in-memory Database that the constructor fills. The map is a blank 10x10 Intro with offset
 * (2, 3); only cell (4, 3) blocks, being the one set to collision id 5. Time is set to dusk.
 * NewPlayer builds a hero at (3, 3) with fixed HP and MP, so each test starts from the same stats.
 */
using System.Collections.Generic;
using System.IO;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Maps;
using ElysiumSkies.Common.Merits.Silver;
using ElysiumSkies.Common.Models.Armors;
using ElysiumSkies.Common.Models.Items;
using ElysiumSkies.Common.Models.Shields;
using ElysiumSkies.Common.Models.Weapons;
using ElysiumSkies.Common.Sprites;
using ElysiumSkies.Common.Tiles;
using ElysiumSkies.Common.Time;
using Microsoft.Xna.Framework;
using Xunit;

namespace ElysiumSkies.Tests
{
    /// <summary>
    /// The player on a blank 10x10 Intro map with a map offset of (2, 3), whose "Properties"
    /// layer marks collision tiles with id 5.
    /// </summary>
    [Collection("Globals")]
    public class PlayerTests
    {
        private readonly Map _map;

        public PlayerTests()
        {
            Database.Weapons = new List<Weapon> { new Fist(), new CopperSword(), new Dagger() };
            Database.Armors = new List<Armor> { new Clothes(), new PaddedArmor() };
            Database.Shields = new List<Shield> { new NoneShield(), new WoodenShield() };
            Database.Items = new List<Item> { new Torch(), new WindWalkerBoots() };
            // Cure is learned on reaching level 2.
            Database.Spells = new List<Spell> { new Spell("Cure", SpellNames.Cure) { LevelAcquired = 2 } };
            Database.Experience = new ExperienceTable();
            Database.NPCs = new List<NPC>();
            Database.TileProperties = new List<TileProperty> { new TileProperty { Id = 5, IsCollision = true } };
            Database.Tilesets = new Dictionary<string, SpriteSheet> { ["Player001"] = new SpriteSheet { Height = 48 }, ["Player002"] = new SpriteSheet { Height = 48 } };
            Database.LoadAnimationSets();

            var properties = new MapLayer { Name = "Properties", Data = new int[10, 10] };
            _map = new Map { Name = MapNames.Intro, Width = 10, Height = 10, OffsetX = 2, OffsetY = 3 };
            _map.Layers.Add(properties);
            // Blocks the cell just east of the hero's start at (3, 3).
            properties.Data[4, 3] = 5;
            Database.Maps = new Dictionary<MapNames, Map> { [MapNames.Intro] = _map };
            Globals.CurrentMap = _map;
            // The save test later checks that loading brings back this dusk.
            Globals.Time = new TimeTracker { TimeOfDay = TimeOfDay.Dusk };
        }

        private static Player NewPlayer()
        {
            return new Player
            {
                Name = "Ann",
                Gender = Gender.Female,
                Position = new Vector2(3, 3),
                HP = 9,
                MaxHP = 15,
                MP = 2,
                MaxMP = 4,
                Tileset = Database.Tilesets["Player002"]
            }.WithAnimationSet(Database.TileAnimationSet("Player001"));
        }

        [Fact]
        public void LevelUpGainsOneLevelAndTheSpellOfThatLevel()
        {
            var player = NewPlayer();
            // Past two thresholds, one call still gains one level.
            player.Experience = Database.Experience[player.Level + 1];

            var result = player.LevelUp();

            Assert.Equal(2, player.Level);
            // MaxHP grows from 15 by exactly the HP the result reports.
            Assert.Equal(15 + result.HPGained, player.MaxHP);
            Assert.Equal(5 + result.AttackGained + 1, player.Attack);
            Assert.Equal("Cure", result.SpellLearned.Name);
            // The level gained one spell, and only one.
            Assert.Single(player.Spells);
        }

        [Fact]
        public void EquippingASwordAndShieldRaisesTheStats()
        {
            var player = NewPlayer();
            // A new hero starts with attack 6 and defence 6.
            Assert.Equal((6, 6), (player.Attack, player.Defense));

            player.AddToInventory(Database.Weapon(WeaponNames.CopperSword));
            player.AddToInventory(Database.Shield(ShieldNames.WoodenShield));
            // Equipment is switched by moving the IsEquipped flags, and the stats are read after
            // UpdateStats.
            player.WeaponEquipped.IsEquipped = false;
            player.Weapons[1].IsEquipped = true;
            player.ShieldEquipped.IsEquipped = false;
            player.Shields[1].IsEquipped = true;
            player.UpdateStats();

            // The sword raises attack from 6 to 10, and the shield raises defence from 6 to 7.
            Assert.Equal((10, 7), (player.Attack, player.Defense));
            Assert.Same(player, player.WeaponEquipped.Owner);
        }

        [Fact]
        public void BoughtItemsCanBeSoldButNotWhatIsWorn()
        {
            var player = NewPlayer();
            var boots = Database.Item(ItemNames.WindwalkerBoots);

            player.AddToInventory(boots);
            // Adding the same boots twice gives two entries, and Wares lists the items before the
            // dagger.
            player.AddToInventory(boots);
            player.AddToInventory(Database.Weapon(WeaponNames.Dagger));

            Assert.Equal(2, player.Items.Count);
            Assert.Equal(new[] { "Wind Walker Boots", "Wind Walker Boots", "Dagger" }, player.Wares.ConvertAll(x => x.Name));

            // The dagger at index 2 goes first, so index 0 still names the first boots when it is
            // removed.
            player.RemoveFromInventory(player.Wares[2]);
            player.RemoveFromInventory(player.Wares[0]);

            // The sale took the dagger, while the Fist, which is worn, was never among the wares.
            Assert.Empty(player.Weapons.FindAll(x => x.Name == "Dagger"));
            Assert.Single(player.Items);
        }

        [Fact]
        public void CollisionTileBlocksTheStepButTurnsThePlayer()
        {
            var player = NewPlayer();
            var steps = Globals.Steps;

            // (4, 3) is blocked, so the position stays at (3, 3), but the player now faces east.
            player.Move(1, 0);
            Assert.Equal(new Vector2(3, 3), player.Position);
            Assert.Equal(FacingDirections.East, player.FacingDirection);

            // (3, 4) is open: the position updates at once, the player is moving and the global
            // step count rises by one.
            player.Move(0, 1);
            Assert.Equal(new Vector2(3, 4), player.Position);
            Assert.True(player.IsMoving);
            Assert.Equal(steps + 1, Globals.Steps);

            // A step under way ignores the next press.
            player.Move(0, 1);
            Assert.Equal(new Vector2(3, 4), player.Position);
        }

        [Fact]
        public void SaveAndLoadRestoreThePlayerAndEquipment()
        {
            // A fixed folder under the system temp path.
            var storage = Path.Combine(Path.GetTempPath(), "PlayerTests");
            Common.IO.File.AppStorageDir = storage;
            // Chest Id 1 is closed and chest Id 0 is open, in that list order.
            Database.Chests = new Dictionary<MapNames, List<Chest>> { [MapNames.Intro] = new List<Chest> { new Chest { Id = 1 }, new Chest { Id = 0, IsOpened = true } } };
            Database.Merits = new List<Merit> { new ShieldedMerit() };
            Database.KnownRegions = new List<bool> { true, false };

            var player = NewPlayer();
            player.Gold = 30;
            player.Experience = 8;
            player.AddToInventory(Database.Weapon(WeaponNames.CopperSword));
            player.WeaponEquipped.IsEquipped = false;
            player.Weapons[1].IsEquipped = true;
            player.AddToInventory(Database.Item(ItemNames.Torch));
            player.Spells.Add(Database.Spell(SpellNames.Cure));
            player.UpdateStats();
            Globals.Player = player;
            // A SaveFile with no lines writes the current Globals.Player to slot 1's file.
            new SaveFile(1, new List<string>()).Save(SaveFile.Filename1);

            // After saving, the open chest is closed again and the time is changed to noon, so
            // only loading can restore them.
            Database.Chests[MapNames.Intro][1].IsOpened = false;
            Globals.Time.TimeOfDay = TimeOfDay.Noon;
            // The Player constructor reads every field back from slot 1's lines.
            var loaded = new Player(new SaveFile(1, Common.IO.File.ReadAllLines(SaveFile.Filename1)));

            Assert.Equal(("Ann", Gender.Female, new Vector2(3, 3)), (loaded.Name, loaded.Gender, loaded.Position));
            Assert.Equal((9, 15, 2, 4, 30, 8, 1), (loaded.HP, loaded.MaxHP, loaded.MP, loaded.MaxMP, loaded.Gold, loaded.Experience, loaded.Level));
            Assert.Equal((player.Attack, player.Defense), (loaded.Attack, loaded.Defense));
            Assert.Equal(new[] { "Fist", "Copper Sword" }, loaded.Weapons.ConvertAll(x => x.Name));
            Assert.Equal("Copper Sword", loaded.WeaponEquipped.Name);
            Assert.Equal("Clothes", loaded.ArmorEquipped.Name);
            Assert.Equal("No Shield", loaded.ShieldEquipped.Name);
            Assert.True(loaded.HasTorch);
            Assert.Equal("Cure", loaded.Spells[0].Name);
            // Loading the save also puts back the global time of day and the chest flags.
            Assert.Equal(TimeOfDay.Dusk, Globals.Time.TimeOfDay);
            Assert.True(Database.Chests[MapNames.Intro][1].IsOpened);
        }
    }
}
