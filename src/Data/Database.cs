/*
 * Builds and holds the game's catalogue of data and loaded assets in static members, filled in two
 * phases. Initialize creates data that needs no graphics device: weapons, armor, shields and
 * merits found by reflection, the encounter tables and the experience table. LoadContent then
 * fills textures, atlases, shaders, fonts, tilesets, maps, audio, triggers, enemies and the rest
 * through one ContentManager, in an order where later steps read what earlier ones stored, and
 * clears Globals.IsLoading when done. Afterwards, Update advances the running clock and checks
 * merits, and the lookup methods return clones of catalogue entries found by Id.
 */
using ElysiumSkies.Common.Animation;
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Maps;
using ElysiumSkies.Common.Models.Triggers;
using ElysiumSkies.Common.Screens;
using ElysiumSkies.Common.Sprites;
using ElysiumSkies.Common.Tiles;
using ElysiumSkies.Common.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using System;
using System.Collections.Generic;
using System.Linq;
using UIIcons = ElysiumSkies.Common.UI.UIIcons;

namespace ElysiumSkies.Common.Data
{
    /// <summary>
    /// Every member is static, so the process has one shared catalogue. All setters are public, so
    /// any code can swap a collection out, and nothing here stops a caller from reading a
    /// collection before its loader has filled it. Reading an unfilled one gives null.
    /// </summary>
    public static class Database
    {
        /// <summary>
        /// Stored as the very first step of LoadContent, so the ContentManager that loaded the
        /// startup assets stays reachable for code that loads more later.
        /// </summary>
        public static ContentManager Content { get; set; }
        /// <summary>
        /// Filled by LoadItems during LoadContent, not Initialize, so the Item lookup cannot be
        /// used before LoadContent has run. Until then Items is null and Single throws
        /// ArgumentNullException.
        /// </summary>
        public static List<Item> Items { get; set; }
        public static List<Weapon> Weapons { get; set; }
        public static List<Shield> Shields { get; set; }
        public static List<Armor> Armors { get; set; }
        public static List<Enemy> Enemies { get; set; }
        public static List<Spell> Spells { get; set; }
        public static List<Merit> Merits { get; set; }
        /// <summary>
        /// Starts empty in LoadMerits and only grows in Update. Calling Initialize again replaces
        /// it with a new empty list, so merits gathered before that call are no longer listed here.
        /// </summary>
        public static List<Merit> MeritsUnlocked { get; set; }
        /// <summary>
        /// Read by position, so the order of the lists built in LoadEncounterLists matters.
        /// Inserting a new list anywhere but the end shifts the index of every list after it.
        /// </summary>
        public static List<EncounterList> EncounterList { get; set; }
        public static ExperienceTable Experience { get; set; }
        /// <summary>
        /// Keyed by enum. LoadTexture uses Dictionary.Add, which throws ArgumentException on a
        /// repeated key, so each TextureNames value may be loaded once per LoadTextures call.
        /// </summary>
        public static Dictionary<TextureNames, Texture2D> Textures { get; set; }
        /// <summary>
        /// LoadEnemyTextures stores a single entry here, the Skeleton texture. Every other enemy
        /// gets its art through its own LoadContent call in the same method.
        /// </summary>
        public static Dictionary<EnemyNames, Texture2D> EnemyTextures { get; set; }
        public static Dictionary<FontNames, SpriteFont> Fonts { get; set; }
        public static Dictionary<MapNames, Map> Maps { get; set; }
        public static List<TileProperty> TileProperties { get; set; }
        public static List<TileAnimationSet> AnimationSets { get; set; }
        /// <summary>
        /// Only the maps passed to LoadStairs get a key: Intro, World, Procia, ProciaInterior,
        /// TravellersCave, ItharaSouth and ItharaSouthInterior. Indexing with a map such as
        /// ProciaMine, Shipwreck or BetwixtTower throws KeyNotFoundException, so lookups that may
        /// miss need ContainsKey or TryGetValue.
        /// </summary>
        public static Dictionary<MapNames, List<Stair>> Stairs { get; set; }
        public static List<NPC> NPCs { get; set; }
        /// <summary>
        /// Keyed by plain strings rather than an enum, so a misspelt key compiles and only fails at
        /// lookup time. The "Tileset" entry is the same SpriteSheet object as Globals.Tileset.
        /// </summary>
        public static Dictionary<string, SpriteSheet> Tilesets { get; set; }
        public static Dictionary<int, AutoTile> AutoTiles { get; set; }
        /// <summary>
        /// Tuple&lt;string, int&gt; compares by value, so a lookup built with a new Tuple("Beach",
        /// 1125) finds the entry even though it is a different object from the stored key.
        /// </summary>
        public static Dictionary<Tuple<string, int>, List<int>> AnimatedTiles { get; set; }
        /// <summary>
        /// One list of chests per map, grouped by each chest's own Map value in LoadChests. A map
        /// with no chest subclass has no key at all.
        /// </summary>
        public static Dictionary<ElysiumSkies.Common.Maps.MapNames, List<Chest>> Chests { get; set; }
        /// <summary>
        /// LoadTriggers fills keys for Shipwreck, World, ProciaInterior, ProciaMine and Intro only.
        /// Other maps have no entry, so indexing with them throws.
        /// </summary>
        public static Dictionary<MapNames, List<Trigger>> Triggers { get; set; }
        public static Dictionary<VideoNames, Microsoft.Xna.Framework.Media.Video> Videos { get; set; }
        public static Dictionary<string, Animation.Animation> Animations { get; set; }
        /// <summary>
        /// LoadDoors gives this dictionary a single key, Procia.
        /// </summary>
        public static Dictionary<MapNames, List<Door>> Doors { get; set; }
        /// <summary>
        /// Each atlas is keyed by the TextureNames value of the texture it cuts up: UIIcons, UI1
        /// and UI2.
        /// </summary>
        public static Dictionary<TextureNames, UserInterfaceTextureAtlas> UserInterfaceTextureAtlases { get; set; }
        /// <summary>
        /// Built at the end of LoadTextures from the Icons texture. It stays null until LoadContent
        /// has passed that point.
        /// </summary>
        public static IconSheet Icons { get; set; }
        public static AudioManager AudioManager { get; set; }
        public static Dictionary<ShaderNames, Effect> Shaders { get; set; }
        /// <summary>
        /// Created in LoadTextures with exactly the pixel size of the Map texture, so the mask and
        /// the map line up pixel for pixel.
        /// </summary>
        public static RenderTarget2D MapMask { get; set; }

        /// <summary>
        /// A public mutable field, not a constant. ResetKnownRegions reads it each time it runs, so
        /// changing it before a reset changes how many entries KnownRegions gets. It matches the
        /// four Region textures loaded in LoadTextures.
        /// </summary>
        public static int RegionCount = 4;
        /// <summary>
        /// One flag per region, rebuilt as all false by ResetKnownRegions. Its length equals
        /// RegionCount at the time of the last reset.
        /// </summary>
        public static List<bool> KnownRegions { get; set; }

        /// <summary>
        /// Loads the parts of the catalogue that need no GraphicsDevice or ContentManager. It must
        /// run before Update, which walks Merits, and before the intro battle reward runs, since
        /// that reward calls the Weapon lookup.
        /// </summary>
        public static void Initialize()
        {
            // Each Load call below replaces its list with a new one, so calling Initialize twice
            // rebuilds the catalogues instead of appending duplicates.
            LoadWeapons();
            LoadArmors();
            LoadShields();
            LoadMerits();
            LoadEncounterLists();
            Experience = new ExperienceTable();
            ArtGallerySaveFile.Load();
        }

        /// <summary>
        /// Loads every content-backed asset in a fixed order. Several steps read what an earlier
        /// step stored, so the order of these calls is part of the contract.
        /// </summary>
        public static void LoadContent(GraphicsDevice graphics, ContentManager content)
        {
            // Set before any loader runs, so Content already points at this manager if anything
            // reaches for it during loading.
            Content = content;
            // Must stay ahead of LoadUserInterface and LoadTriggers. Both index Textures directly
            // (UIIcons, UI1, UI2, SparkleBlue), and those lookups throw KeyNotFoundException if
            // the textures are not there yet. This call also sets up KnownRegions, Icons and
            // MapMask.
            LoadTextures(graphics, content);
            LoadUserInterface(content);
            LoadShaders(content);
            LoadFonts(graphics, content);
            // Sets Globals.Tileset as a side effect, in addition to filling Tilesets.
            LoadTilesets(content);
            // Fills the AnimationSets list that the TileAnimationSet lookup searches.
            LoadAnimationSets();
            LoadTiles(content);
            LoadStairs();
            LoadAnimatedTiles();
            // Runs after LoadTextures, so the parallax texture named by BetwixtTower is already in
            // Textures.
            LoadMaps(content);
            LoadAudio(content);
            // Spells and Items are filled here rather than in Initialize, so the Spell and Item
            // lookups only work once LoadContent has reached these lines.
            LoadSpells();
            LoadItems();
            // Triggers come after Textures, Audio, Items and Spells. The Intro triggers build
            // SpriteSheets from Textures while this step is still running, and their delegates
            // call AudioManager, Item and Weapon later.
            LoadChests();
            LoadTriggers();
            LoadNPCs();
            // Enemies must be filled before LoadEnemyTextures. That method loops over this list,
            // and would throw on a null list if the order were swapped.
            LoadEnemies();
            LoadEnemyTextures(content);
            LoadVideos(content);
            LoadAnimation(content);
            LoadDoors();
            // Reached only if every loader above returns. An exception in any of them propagates
            // out and leaves the flag unchanged.
            Globals.IsLoading = false;
        }

        /// <summary>
        /// Builds one instance of every class in Item's assembly that derives from Item, directly
        /// or through other subclasses. Item itself is left out, because IsSubclassOf is false for
        /// the type itself.
        /// </summary>
        private static void LoadItems()
        {
            Globals.LoadMessage = "Collecting items";
            Items = new List<Item>();
            // The temporary Item exists only to reach its assembly. Subclasses defined in other
            // assemblies are not found, and GetTypes gives no guaranteed order, so the list order
            // must not be relied on.
            foreach (Type type in new Item().GetType().Assembly.GetTypes().Where(x => x.IsSubclassOf(typeof(Item))))
            {
                // Activator.CreateInstance(Type) needs a public parameterless constructor and a
                // concrete type. An abstract subclass, or one with only parameterised
                // constructors, throws here and aborts the whole load.
                Item item = (Item)Activator.CreateInstance(type);
                Items.Add(item);
            }
        }

        /// <summary>
        /// Same reflection scan as LoadItems, run from Initialize. The Weapon lookup uses Single on
        /// Id, so two subclasses with the same Id make every lookup of that Id throw.
        /// </summary>
        private static void LoadWeapons()
        {
            Globals.LoadMessage = "Sharpening weapons";
            Weapons = new List<Weapon>();
            foreach (Type type in new Weapon().GetType().Assembly.GetTypes().Where(x => x.IsSubclassOf(typeof(Weapon))))
            {
                Weapon weapon = (Weapon)Activator.CreateInstance(type);
                Weapons.Add(weapon);
            }
        }

        /// <summary>
        /// Same reflection scan as LoadItems for Armor. Ids must be unique among the subclasses for
        /// the Armor lookup to succeed.
        /// </summary>
        private static void LoadArmors()
        {
            Globals.LoadMessage = "Forging armor";
            Armors = new List<Armor>();
            foreach (Type type in new Armor().GetType().Assembly.GetTypes().Where(x => x.IsSubclassOf(typeof(Armor))))
            {
                Armor armor = (Armor)Activator.CreateInstance(type);
                Armors.Add(armor);
            }
        }

        /// <summary>
        /// Same reflection scan as LoadItems for Shield. Every subclass needs a public
        /// parameterless constructor, or CreateInstance throws during Initialize.
        /// </summary>
        private static void LoadShields()
        {
            Globals.LoadMessage = "Acquiring shields";
            Shields = new List<Shield>();
            foreach (Type type in new Shield().GetType().Assembly.GetTypes().Where(x => x.IsSubclassOf(typeof(Shield))))
            {
                Shield shield = (Shield)Activator.CreateInstance(type);
                Shields.Add(shield);
            }
        }

        /// <summary>
        /// Finds every Enemy subclass in Enemy's assembly and builds one instance of each. The
        /// instance built on the next line uses the two-argument constructor only so the code can
        /// reach GetType().Assembly, while each subclass found must still offer a public
        /// parameterless constructor.
        /// </summary>
        private static void LoadEnemies()
        {
            Globals.LoadMessage = "Releasing the monsters";
            Enemies = new List<Enemy>();
            foreach (Type type in new Enemy(string.Empty, EnemyNames.Banshee).GetType().Assembly.GetTypes().Where(x => x.IsSubclassOf(typeof(Enemy))))
            {
                Enemy enemy = (Enemy)Activator.CreateInstance(type);
                Enemies.Add(enemy);
            }
        }

        /// <summary>
        /// Same reflection scan for Spell, run during LoadContent after audio is loaded.
        /// </summary>
        private static void LoadSpells()
        {
            Globals.LoadMessage = "Studying the arcane";
            Spells = new List<Spell>();
            foreach (Type type in new Spell().GetType().Assembly.GetTypes().Where(x => x.IsSubclassOf(typeof(Spell))))
            {
                Spell spell = (Spell)Activator.CreateInstance(type);
                Spells.Add(spell);
            }
        }

        /// <summary>
        /// Builds one instance per NPC subclass. These are the only NPC objects the ProciaMine step
        /// triggers can find, because those triggers search this list by Map and Name.
        /// </summary>
        private static void LoadNPCs()
        {
            Globals.LoadMessage = "Talking to the citizens";
            NPCs = new List<NPC>();
            foreach (Type type in new NPC().GetType().Assembly.GetTypes().Where(x => x.IsSubclassOf(typeof(NPC))))
            {
                NPC npc = (NPC)Activator.CreateInstance(type);
                NPCs.Add(npc);
            }
        }

        /// <summary>
        /// Rebuilds both merit lists. Merits holds one instance per Merit subclass, and
        /// MeritsUnlocked starts empty so Update can fill it.
        /// </summary>
        private static void LoadMerits()
        {
            Globals.LoadMessage = "Polishing medals";
            Merits = new List<Merit>();
            MeritsUnlocked = new List<Merit>();
            foreach (Type type in new Merit().GetType().Assembly.GetTypes().Where(x => x.IsSubclassOf(typeof(Merit))))
            {
                Merit merit = (Merit)Activator.CreateInstance(type);
                Merits.Add(merit);
            }
        }

        private static void LoadEncounterLists()
        {
            Globals.LoadMessage = "Acquiring enemy battle plans";
            // Eleven lists, read by position. Each starts with a number passed to EncounterList
            // and is followed by enemy and number pairs. The pair numbers in a list add up to
            // different totals (75 + 25 = 100 in the first, 60 + 30 + 25 + 25 = 140 in the
            // second), and nothing here scales them to a common sum.
            EncounterList = new List<EncounterList>()
            {
              new EncounterList(128).Add(EnemyNames.Bat, 75).Add(EnemyNames.Rat, 25),
              new EncounterList(160).Add(EnemyNames.Bat, 60).Add(EnemyNames.Rat, 30).Add(EnemyNames.Skeleton, 25).Add(EnemyNames.SkeletonV2, 25),
              new EncounterList(192).Add(EnemyNames.Bat, 25).Add(EnemyNames.Rat, 30).Add(EnemyNames.Skeleton, 50).Add(EnemyNames.SkeletonV2, 50),
              new EncounterList(192).Add(EnemyNames.Rat, 40).Add(EnemyNames.Skeleton, 50).Add(EnemyNames.SkeletonV2, 50).Add(EnemyNames.VampireBat, 25),
              new EncounterList(192).Add(EnemyNames.Skeleton, 40).Add(EnemyNames.Wolf, 50).Add(EnemyNames.VampireBat, 50),
              new EncounterList(256).Add(EnemyNames.Skeleton, 40).Add(EnemyNames.Wolf, 50).Add(EnemyNames.Bear, 50).Add(EnemyNames.VampireBat, 50),
              new EncounterList(352).Add(EnemyNames.SkeletonEast, 30).Add(EnemyNames.Wolf, 40).Add(EnemyNames.Bear, 50).Add(EnemyNames.Ghost, 30),
              new EncounterList(352).Add(EnemyNames.Zombie, 40).Add(EnemyNames.Wolf, 50).Add(EnemyNames.Dragonling, 15).Add(EnemyNames.Impling, 25),
              new EncounterList(352).Add(EnemyNames.Wildcat, 40).Add(EnemyNames.Ghost, 50).Add(EnemyNames.Skeleton, 15),
              new EncounterList(352).Add(EnemyNames.SkeletonEast, 40).Add(EnemyNames.Ghost, 50).Add(EnemyNames.Skeleton, 25).Add(EnemyNames.Impling, 15),
              new EncounterList(352).Add(EnemyNames.Wolf, 40).Add(EnemyNames.Ghost, 50).Add(EnemyNames.Skeleton, 25).Add(EnemyNames.DireWolf, 15),
            };
        }

        /// <summary>
        /// ContentManager.Load throws ContentLoadException when the asset path does not exist, so a
        /// misspelt path stops LoadContent at that texture. The counter only advances after a
        /// successful load.
        /// </summary>
        private static void LoadTexture(ContentManager content, TextureNames name, string assetName)
        {
            Textures.Add(name, content.Load<Texture2D>(assetName));
            Globals.LoadCount++;
        }

        /// <summary>
        /// Registers a texture built in code rather than loaded from content. LoadTextures uses
        /// this overload for the one-pixel texture.
        /// </summary>
        private static void LoadTexture(ContentManager content, TextureNames name, Texture2D texture)
        {
            Textures.Add(name, texture);
            Globals.LoadCount++;
        }

        /// <summary>
        /// Adds a compiled Effect under its enum key. As with textures, a repeated key throws
        /// ArgumentException.
        /// </summary>
        private static void LoadShader(ContentManager content, ShaderNames name, string assetName)
        {
            Shaders.Add(name, content.Load<Effect>(assetName));
            Globals.LoadCount++;
        }

        /// <summary>
        /// Loads a SpriteFont asset and counts it toward loading progress.
        /// </summary>
        private static void LoadFont(ContentManager content, FontNames name, string assetName)
        {
            Fonts.Add(name, content.Load<SpriteFont>(assetName));
            Globals.LoadCount++;
        }

        /// <summary>
        /// Registers a SpriteSheet that the caller has already built. The sheet's own content load
        /// happens in the SpriteSheet constructor, before this runs.
        /// </summary>
        private static void LoadTileset(ContentManager content, string name, SpriteSheet spriteSheet)
        {
            Tilesets.Add(name, spriteSheet);
            Globals.LoadCount++;
        }

        /// <summary>
        /// Unlike the other register helpers, this one does not advance Globals.LoadCount, so maps
        /// add nothing to that count.
        /// </summary>
        private static void LoadMap(ContentManager content, MapNames name, Map map)
        {
            Maps.Add(name, map);
        }

        /// <summary>
        /// Adds one list of stairs per map. A second call for the same map throws
        /// ArgumentException, so all stairs of one map must go in a single call.
        /// </summary>
        private static void LoadStairs(MapNames name, List<Stair> stairs)
        {
            Stairs.Add(name, stairs);
            Globals.LoadCount++;
        }

        /// <summary>
        /// One list per map, as with stairs. A second LoadTrigger call for the same map throws.
        /// </summary>
        private static void LoadTrigger(MapNames name, List<Trigger> triggers)
        {
            Triggers.Add(name, triggers);
            Globals.LoadCount++;
        }

        /// <summary>
        /// Videos go through the same ContentManager and count toward progress like textures.
        /// </summary>
        private static void LoadVideo(ContentManager content, VideoNames name, string assetName)
        {
            Videos.Add(name, content.Load<Microsoft.Xna.Framework.Media.Video>(assetName));
            Globals.LoadCount++;
        }

        /// <summary>
        /// One list of doors per map. Repeating a map throws.
        /// </summary>
        private static void LoadDoor(MapNames name, List<Door> doors)
        {
            Doors.Add(name, doors);
            Globals.LoadCount++;
        }

        /// <summary>
        /// Creates the Textures dictionary and fills it, then derives KnownRegions, Icons and
        /// MapMask from what it loaded. It needs the GraphicsDevice both for the generated
        /// one-pixel texture and for the render target.
        /// </summary>
        private static void LoadTextures(GraphicsDevice graphics, ContentManager content)
        {
            // A 1x1 white texture. Because it is white, a SpriteBatch tint colour comes through
            // unchanged, so it can be stretched to draw solid rectangles of any colour.
            var blank = new Texture2D(graphics, 1, 1);
            blank.SetData(new[] { Color.White });

            // A fresh dictionary each call, so running LoadTextures again does not hit duplicate
            // keys. ContentManager.Load, however, returns its cached instance for an asset name it
            // has already loaded.
            Textures = new Dictionary<TextureNames, Texture2D>();
            // Each LoadMessage assignment replaces the previous one, so the message shown is
            // whichever group is currently loading.
            Globals.LoadMessage = "Keeping things moving";
            LoadTexture(content, TextureNames.Sparkle001, "gfx/Animations/Sparkle001");
            LoadTexture(content, TextureNames.Sparkle002, "gfx/Animations/Sparkle002");
            LoadTexture(content, TextureNames.Sparkle003, "gfx/Animations/Sparkle003");
            LoadTexture(content, TextureNames.Sparkle004, "gfx/Animations/Sparkle004");
            LoadTexture(content, TextureNames.Sparkle005, "gfx/Animations/Sparkle005");
            LoadTexture(content, TextureNames.Sparkle006, "gfx/Animations/Sparkle006");
            LoadTexture(content, TextureNames.Sparkle007, "gfx/Animations/Sparkle007");
            LoadTexture(content, TextureNames.Sparkle008, "gfx/Animations/Sparkle008");
            LoadTexture(content, TextureNames.Sparkle009, "gfx/Animations/Sparkle009");
            LoadTexture(content, TextureNames.Sparkle010, "gfx/Animations/Sparkle010");
            LoadTexture(content, TextureNames.Sparkle011, "gfx/Animations/Sparkle011");
            LoadTexture(content, TextureNames.Sparkle012, "gfx/Animations/Sparkle012");
            LoadTexture(content, TextureNames.Sparkle013, "gfx/Animations/Sparkle013");
            LoadTexture(content, TextureNames.Sparkle014, "gfx/Animations/Sparkle014");
            LoadTexture(content, TextureNames.Sparkle015, "gfx/Animations/Sparkle015");
            LoadTexture(content, TextureNames.Sparkle, "gfx/Animations/Sparkle");
            LoadTexture(content, TextureNames.SparkleBlue, "gfx/Animations/SparkleBlue");
            LoadTexture(content, TextureNames.Bat, "gfx/Animations/Bat");
            LoadTexture(content, TextureNames.Fist1, "gfx/Animations/Fist1");
            LoadTexture(content, TextureNames.Fist2, "gfx/Animations/Fist2");
            LoadTexture(content, TextureNames.Sword1, "gfx/Animations/sword1");
            LoadTexture(content, TextureNames.Sword2, "gfx/Animations/sword2");

            Globals.LoadMessage = "Creating lush environments";
            LoadTexture(content, TextureNames.Backdrop, "gfx/backgrounds/Backdrop");
            LoadTexture(content, TextureNames.CaveBackdrop, "gfx/backgrounds/Cave");
            LoadTexture(content, TextureNames.DesertBackdrop, "gfx/backgrounds/Desert");
            LoadTexture(content, TextureNames.ForestBackdrop, "gfx/backgrounds/Forest");
            LoadTexture(content, TextureNames.GrasslandBackdrop, "gfx/backgrounds/Grassland");
            LoadTexture(content, TextureNames.HillsBackdrop, "gfx/backgrounds/Hills");
            LoadTexture(content, TextureNames.InnerCaveBackdrop, "gfx/backgrounds/InnerCave");
            LoadTexture(content, TextureNames.MineBackdrop, "gfx/backgrounds/Mine");
            LoadTexture(content, TextureNames.SnowyHills, "gfx/backgrounds/SnowyHills");
            LoadTexture(content, TextureNames.LavaFields, "gfx/backgrounds/LavaField");
            LoadTexture(content, TextureNames.Beach, "gfx/backgrounds/Beach");
            LoadTexture(content, TextureNames.MineAdit, "gfx/backgrounds/MineAdit");
            LoadTexture(content, TextureNames.CrystalForest, "gfx/backgrounds/CrystalForest");
            LoadTexture(content, TextureNames.BetwixtTowerParallaxBackground, "gfx/backgrounds/BetwixtTower");

            Globals.LoadMessage = "Meeting new people";
            LoadTexture(content, TextureNames.Hero, "gfx/characters/Hero");
            LoadTexture(content, TextureNames.HeroWalk, "gfx/characters/HeroWalk");
            LoadTexture(content, TextureNames.NPC001, "gfx/characters/NPC001");
            LoadTexture(content, TextureNames.Player001, "gfx/characters/player001");
            LoadTexture(content, TextureNames.Player002, "gfx/characters/player002");
            LoadTexture(content, TextureNames.InnKeeper001, "gfx/characters/InnKeeper001");
            LoadTexture(content, TextureNames.Barmaid001, "gfx/characters/Barmaid001");
            LoadTexture(content, TextureNames.Farmer001, "gfx/characters/Farmer001");
            LoadTexture(content, TextureNames.Farmer002, "gfx/characters/Farmer002");
            LoadTexture(content, TextureNames.Merchant001, "gfx/characters/Merchant001");
            LoadTexture(content, TextureNames.Kid001, "gfx/characters/Kid001");
            LoadTexture(content, TextureNames.Sage001, "gfx/characters/Sage001");
            LoadTexture(content, TextureNames.Man001, "gfx/characters/Man001");
            LoadTexture(content, TextureNames.Man002, "gfx/characters/Man002");

            Globals.LoadMessage = "Writing a story";

            Globals.LoadMessage = "Creating eye candy";
            LoadTexture(content, TextureNames.Circle, "gfx/fx/circle");
            LoadTexture(content, TextureNames.Diamond, "gfx/fx/diamond");
            LoadTexture(content, TextureNames.Star, "gfx/fx/star");
            LoadTexture(content, TextureNames.Fire, "gfx/fx/fire");
            LoadTexture(content, TextureNames.RaindropSplash, "gfx/fx/RaindropSplash");
            LoadTexture(content, TextureNames.LightMask, "gfx/fx/lightmask");
            LoadTexture(content, TextureNames.Blood, "gfx/fx/blood");
            LoadTexture(content, TextureNames.PointLight, "gfx/lights/PointLight");
            // Goes through the overload that takes a ready Texture2D, since this texture has no
            // content asset behind it.
            LoadTexture(content, TextureNames.OnePixel, blank);
            LoadTexture(content, TextureNames.StoneTile, "gfx/tiles/StoneTile");
            LoadTexture(content, TextureNames.Clouds001, "gfx/tiles/Clouds001");
            LoadTexture(content, TextureNames.BackgroundClouds, "gfx/title/BackgroundClouds");
            LoadTexture(content, TextureNames.PickAxeAttackAnimation, "gfx/Animations/PickaxeAttack");

            Globals.LoadMessage = "Finding the way";
            LoadTexture(content, TextureNames.LorleRelLogo, "gfx/title/LorleRelLogo");
            LoadTexture(content, TextureNames.Title, "gfx/title/Title");
            LoadTexture(content, TextureNames.TitleLight, "gfx/title/TitleLight");
            LoadTexture(content, TextureNames.AboutPage1, "gfx/title/AboutPage1");
            LoadTexture(content, TextureNames.AboutPage2, "gfx/title/AboutPage2");
            LoadTexture(content, TextureNames.AboutPage3, "gfx/title/AboutPage3");
            LoadTexture(content, TextureNames.AboutPage4, "gfx/title/AboutPage4");
            LoadTexture(content, TextureNames.ThankYou, "gfx/title/ThankYou");

            Globals.LoadMessage = "Creating signs";
            LoadTexture(content, TextureNames.ButtonUp, "gfx/ui/ButtonUp");
            LoadTexture(content, TextureNames.ButtonDown, "gfx/ui/ButtonDown");
            LoadTexture(content, TextureNames.BackButton, "gfx/ui/BackButton");
            LoadTexture(content, TextureNames.MessageBox, "gfx/ui/MessageBox");
            LoadTexture(content, TextureNames.BattleButtonDown, "gfx/ui/BattleButtonDown");
            LoadTexture(content, TextureNames.BattleButtonUp, "gfx/ui/BattleButtonUp");
            LoadTexture(content, TextureNames.SelectBattleButtonUp, "gfx/ui/SelectBattleButtonUp");
            LoadTexture(content, TextureNames.DialogBox, "gfx/ui/DialogBox");
            LoadTexture(content, TextureNames.Map, "gfx/ui/Map");
            LoadTexture(content, TextureNames.MapCartography, "gfx/ui/Map_Cartography");
            LoadTexture(content, TextureNames.Icons, "gfx/ui/icons");
            LoadTexture(content, TextureNames.InventoryBackground, "gfx/ui/InventoryBackground");
            LoadTexture(content, TextureNames.MeritBar, "gfx/ui/MeritBar");
            LoadTexture(content, TextureNames.MapMarker, "gfx/ui/MapMarker");
            LoadTexture(content, TextureNames.Impact, "gfx/ui/Impact");
            LoadTexture(content, TextureNames.DamageIndicator, "gfx/ui/DamageIndicator");
            LoadTexture(content, TextureNames.BattleDialog, "gfx/ui/BattleDialog");
            LoadTexture(content, TextureNames.Victory, "gfx/ui/Victory");
            LoadTexture(content, TextureNames.BattleBorder, "gfx/ui/BattleBorder");
            LoadTexture(content, TextureNames.Defeat, "gfx/ui/Defeat");
            LoadTexture(content, TextureNames.LevelUp, "gfx/ui/LevelUp");
            LoadTexture(content, TextureNames.Header, "gfx/ui/Header");
            LoadTexture(content, TextureNames.BattleDialog2, "gfx/ui/BattleDialog2");
            LoadTexture(content, TextureNames.BattleBorder2, "gfx/ui/BattleBorder2");
            LoadTexture(content, TextureNames.BattleBorder3, "gfx/ui/BattleBorder3");
            LoadTexture(content, TextureNames.BattleBorder4, "gfx/ui/BattleBorder4");
            LoadTexture(content, TextureNames.BlankButton, "gfx/ui/BlankButton");
            LoadTexture(content, TextureNames.IntroScreen, "gfx/ui/IntroScreen");
            LoadTexture(content, TextureNames.Logo, "gfx/ui/Logo");
            LoadTexture(content, TextureNames.ArtBackground, "gfx/ui/ArtBackground");
            LoadTexture(content, TextureNames.ButtonRound, "gfx/ui/ButtonRound");
            LoadTexture(content, TextureNames.TimeOfDay, "gfx/ui/TimeOfDay");
            LoadTexture(content, TextureNames.Sundial, "gfx/ui/Sundial");
            LoadTexture(content, TextureNames.DayNightDial, "gfx/ui/DayNightDial");
            LoadTexture(content, TextureNames.UI_Tiles, "gfx/ui/UI_Tiles");
            LoadTexture(content, TextureNames.NavShield, "gfx/ui/NavShield");
            LoadTexture(content, TextureNames.NavShieldLeft, "gfx/ui/NavShield-Left");
            LoadTexture(content, TextureNames.NavShieldRight, "gfx/ui/NavShield-Right");
            LoadTexture(content, TextureNames.NavShieldUp, "gfx/ui/NavShield-Up");
            LoadTexture(content, TextureNames.NavShieldDown, "gfx/ui/NavShield-Down");
            LoadTexture(content, TextureNames.NavShieldSelect, "gfx/ui/NavShield-Select");
            LoadTexture(content, TextureNames.NavShieldLeftSelect, "gfx/ui/NavShield-LeftSelect");
            LoadTexture(content, TextureNames.NavShieldRightSelect, "gfx/ui/NavShield-RightSelect");
            LoadTexture(content, TextureNames.NavShieldUpSelect, "gfx/ui/NavShield-UpSelect");
            LoadTexture(content, TextureNames.NavShieldDownSelect, "gfx/ui/NavShield-DownSelect");
            LoadTexture(content, TextureNames.StoneInlay, "gfx/ui/StoneInlay");
            LoadTexture(content, TextureNames.KeyItemsBackground, "gfx/ui/KeyItemsBackground");

            // Loaded from the vid folder, but as an ordinary Texture2D rather than a Video.
            LoadTexture(content, TextureNames.LogoVideoLastFrame, "vid/Logo_Last");

            LoadTexture(content, TextureNames.UI1, "gfx/ui/UI1");
            LoadTexture(content, TextureNames.UI2, "gfx/ui/UI2");
            LoadTexture(content, TextureNames.UIIcons, "gfx/ui/UI_Icons");
            LoadTexture(content, TextureNames.Tutorial, "gfx/ui/Tutorial");
            // Four region textures, matching RegionCount = 4, so each KnownRegions flag after a
            // reset has a matching texture here.
            LoadTexture(content, TextureNames.Region001, "gfx/regions/Region001");
            LoadTexture(content, TextureNames.Region002, "gfx/regions/Region002");
            LoadTexture(content, TextureNames.Region003, "gfx/regions/Region003");
            LoadTexture(content, TextureNames.Region004, "gfx/regions/Region004");

            // Runs inside texture loading, so every LoadContent call also clears all known regions
            // back to false.
            ResetKnownRegions();

            // Depends on the Icons texture loaded above. IconSheet wraps that texture object
            // rather than loading its own.
            Icons = new IconSheet(Textures[TextureNames.Icons]);

            // The Map texture sets the mask size, so replacing the map art with a different size
            // resizes MapMask with it on the next load.
            var map = Textures[TextureNames.Map];
            // Creates a new render target on each call. The one from an earlier call is simply
            // replaced here, not disposed.
            MapMask = new RenderTarget2D(graphics, map.Width, map.Height);
        }

        /// <summary>
        /// Cuts three loaded textures into named rectangles, giving an x, y, width and height for
        /// each piece. It must run after LoadTextures, since it indexes UIIcons, UI1 and UI2
        /// directly.
        /// </summary>
        private static void LoadUserInterface(ContentManager content)
        {
            UserInterfaceTextureAtlases = new Dictionary<TextureNames, UserInterfaceTextureAtlas>();

            // UI_Icons is a grid of 128 by 128 cells, eight across, with x running 0 to 896. Cell
            // n sits at x = (n % 8) * 128, y = (n / 8) * 128. For example, CopperSword is cell 3,
            // at (384, 0), and SwordOfTheWinds is cell 8, which wraps to (0, 128).
            var uiIcons = new UserInterfaceTextureAtlas(Textures[TextureNames.UIIcons]);
            uiIcons.Add(UIIcons.Fist, 0, 0, 128, 128);
            uiIcons.Add(UIIcons.CrudeDagger, 128, 0, 128, 128);
            uiIcons.Add(UIIcons.Dagger, 256, 0, 128, 128);
            uiIcons.Add(UIIcons.CopperSword, 384, 0, 128, 128);
            uiIcons.Add(UIIcons.BronzeSword, 512, 0, 128, 128);
            uiIcons.Add(UIIcons.SteelSword, 640, 0, 128, 128);
            uiIcons.Add(UIIcons.BroadSword, 768, 0, 128, 128);
            uiIcons.Add(UIIcons.MagicSword, 896, 0, 128, 128);
            uiIcons.Add(UIIcons.SwordOfTheWinds, 0, 128, 128, 128);
            uiIcons.Add(UIIcons.WoodenShield, 128, 128, 128, 128);
            uiIcons.Add(UIIcons.SmallShield, 256, 128, 128, 128);
            uiIcons.Add(UIIcons.LargeShield, 384, 128, 128, 128);
            uiIcons.Add(UIIcons.TowerShield, 512, 128, 128, 128);
            uiIcons.Add(UIIcons.SpikedShield, 640, 128, 128, 128);
            uiIcons.Add(UIIcons.MagicShield, 768, 128, 128, 128);
            uiIcons.Add(UIIcons.ShieldOfTheWinds, 896, 128, 128, 128);
            uiIcons.Add(UIIcons.Clothes, 0, 256, 128, 128);
            uiIcons.Add(UIIcons.PaddedArmor, 128, 256, 128, 128);
            uiIcons.Add(UIIcons.LeatherArmor, 256, 256, 128, 128);
            uiIcons.Add(UIIcons.ChainMail, 384, 256, 128, 128);
            uiIcons.Add(UIIcons.HalfPlate, 512, 256, 128, 128);
            uiIcons.Add(UIIcons.FullPlate, 640, 256, 128, 128);
            uiIcons.Add(UIIcons.MagicArmor, 768, 256, 128, 128);
            uiIcons.Add(UIIcons.ArmorOfTheWinds, 896, 256, 128, 128);
            uiIcons.Add(UIIcons.MoneyBag, 0, 384, 128, 128);
            uiIcons.Add(UIIcons.Backpack, 128, 384, 128, 128);
            uiIcons.Add(UIIcons.SpellBook, 256, 384, 128, 128);
            uiIcons.Add(UIIcons.Map, 384, 384, 128, 128);
            uiIcons.Add(UIIcons.Merit, 512, 384, 128, 128);
            uiIcons.Add(UIIcons.Elixir, 640, 384, 128, 128);
            uiIcons.Add(UIIcons.Escape, 768, 384, 128, 128);
            uiIcons.Add(UIIcons.Hourglass, 896, 384, 128, 128);
            uiIcons.Add(UIIcons.Cancel, 0, 512, 128, 128);
            uiIcons.Add(UIIcons.LeftArrow, 128, 512, 128, 128);
            uiIcons.Add(UIIcons.RightArrow, 256, 512, 128, 128);
            uiIcons.Add(UIIcons.About, 384, 512, 128, 128);
            uiIcons.Add(UIIcons.ArtGallery, 512, 512, 128, 128);
            uiIcons.Add(UIIcons.Settings, 640, 512, 128, 128);
            uiIcons.Add(UIIcons.Accept, 768, 512, 128, 128);
            uiIcons.Add(UIIcons.UpArrow, 896, 512, 128, 128);
            uiIcons.Add(UIIcons.DownArrow, 0, 640, 128, 128);
            uiIcons.Add(UIIcons.DestroySave, 128, 640, 128, 128);
            uiIcons.Add(UIIcons.DestroyGallery, 256, 640, 128, 128);
            uiIcons.Add(UIIcons.FireSpell, 384, 640, 128, 128);
            uiIcons.Add(UIIcons.CureSpell, 512, 640, 128, 128);
            uiIcons.Add(UIIcons.Torch, 640, 640, 128, 128);
            uiIcons.Add(UIIcons.Pickaxe, 768, 640, 128, 128);
            uiIcons.Add(UIIcons.BetwixtWand, 896, 640, 128, 128);
            uiIcons.Add(UIIcons.Star, 0, 768, 128, 128);
            uiIcons.Add(UIIcons.NorthWindSigil, 128, 768, 128, 128);
            uiIcons.Add(UIIcons.SouthWindSigil, 256, 768, 128, 128);
            uiIcons.Add(UIIcons.EastWindSigil, 384, 768, 128, 128);
            uiIcons.Add(UIIcons.WestWindSigil, 512, 768, 128, 128);
            uiIcons.Add(UIIcons.WindWalkerBoots, 640, 768, 128, 128);
            uiIcons.Add(UIIcons.NoShield, 768, 768, 128, 128);
            // Potion and the Tonic entry on the next line both point at the same cell (896, 768).
            // A name therefore does not have to own a unique cell.
            uiIcons.Add(UIIcons.Potion, 896, 768, 128, 128);
            uiIcons.Add(UIIcons.Tonic, 896, 768, 128, 128);
            uiIcons.Add(UIIcons.HealingHerb, 0, 896, 128, 128);
            uiIcons.Add(UIIcons.Field, 128, 896, 128, 128);
            uiIcons.Add(UIIcons.Combat, 256, 896, 128, 128);
            uiIcons.Add(UIIcons.BronzeRibbon, 384, 896, 128, 128);
            uiIcons.Add(UIIcons.SilverRibbon, 512, 896, 128, 128);
            uiIcons.Add(UIIcons.GoldRibbon, 640, 896, 128, 128);
            uiIcons.Add(UIIcons.DiamondRibbon, 768, 896, 128, 128);
            uiIcons.Add(UIIcons.PlatinumRibbon, 896, 896, 128, 128);
            // The last row used is y = 1024, the ninth row. The texture must be at least 1152
            // pixels tall for these rectangles to lie inside it.
            uiIcons.Add(UIIcons.Compass, 0, 1024, 128, 128);
            uiIcons.Add(UIIcons.Boot, 128, 1024, 128, 128);
            uiIcons.Add(UIIcons.OpenBook, 256, 1024, 128, 128);
            uiIcons.Add(UIIcons.Save, 384, 1024, 128, 128);
            uiIcons.Add(UIIcons.Load, 512, 1024, 128, 128);
            uiIcons.Add(UIIcons.Exit, 640, 1024, 128, 128);
            uiIcons.Add(UIIcons.Seal, 768, 1024, 128, 128);

            // UI1 uses hand-placed rectangles, not a grid. Large buttons are 347 by 102, with the
            // up state at x = 12 and the down state at x = 382. Their rows step down by 140
            // pixels: 18, 158, 298, 438.
            var ui1 = new UserInterfaceTextureAtlas(Textures[TextureNames.UI1]);
            ui1.Add(UserInterfacePieceNames.GreenButtonUpLarge, 12, 18, 347, 102);
            ui1.Add(UserInterfacePieceNames.GreenButtonDownLarge, 382, 18, 347, 102);
            ui1.Add(UserInterfacePieceNames.PurpleButtonUpLarge, 12, 158, 347, 102);
            ui1.Add(UserInterfacePieceNames.PurpleButtonDownLarge, 382, 158, 347, 102);
            ui1.Add(UserInterfacePieceNames.RedButtonUpLarge, 12, 298, 347, 102);
            ui1.Add(UserInterfacePieceNames.RedButtonDownLarge, 382, 298, 347, 102);
            ui1.Add(UserInterfacePieceNames.YellowButtonUpLarge, 12, 438, 347, 102);
            ui1.Add(UserInterfacePieceNames.YellowButtonDownLarge, 382, 438, 347, 102);
            // The white large buttons and the large border sit away from the coloured column, so
            // their coordinates do not follow the 140-pixel step.
            ui1.Add(UserInterfacePieceNames.WhiteButtonUpLarge, 1100, 850, 347, 102);
            ui1.Add(UserInterfacePieceNames.WhiteButtonDownLarge, 1100, 986, 347, 102);
            ui1.Add(UserInterfacePieceNames.ButtonBorderLarge, 939, 441, 347, 102);

            // Small buttons repeat the pattern at 126 by 112, with up at x = 12 and down at x =
            // 197. Rows step by 140 from 578: 578, 718, 858, 998.
            ui1.Add(UserInterfacePieceNames.GreenButtonUpSmall, 12, 578, 126, 112);
            ui1.Add(UserInterfacePieceNames.GreenButtonDownSmall, 197, 578, 126, 112);
            ui1.Add(UserInterfacePieceNames.PurpleButtonUpSmall, 12, 718, 126, 112);
            ui1.Add(UserInterfacePieceNames.PurpleButtonDownSmall, 197, 718, 126, 112);
            ui1.Add(UserInterfacePieceNames.RedButtonUpSmall, 12, 858, 126, 112);
            ui1.Add(UserInterfacePieceNames.RedButtonDownSmall, 197, 858, 126, 112);
            ui1.Add(UserInterfacePieceNames.YellowButtonUpSmall, 12, 998, 126, 112);
            ui1.Add(UserInterfacePieceNames.YellowButtonDownSmall, 197, 998, 126, 112);
            ui1.Add(UserInterfacePieceNames.WhiteButtonUpSmall, 1164, 305, 126, 112);
            ui1.Add(UserInterfacePieceNames.WhiteButtonDownSmall, 1349, 305, 126, 112);
            ui1.Add(UserInterfacePieceNames.ButtonBorderSmall, 939, 705, 126, 112);

            ui1.Add(UserInterfacePieceNames.AttackIcon, 1120, 864, 128, 128);
            ui1.Add(UserInterfacePieceNames.BigCircle, 765, 10, 133, 133);
            ui1.Add(UserInterfacePieceNames.Health, 767, 288, 133, 133);
            // The progress fills are 429 by 12 and sit 27 pixels apart vertically: 647, 674, 701,
            // 728, 755. Each fill is narrower than the 458-wide background it goes on.
            ui1.Add(UserInterfacePieceNames.ProgressBackground, 388, 583, 458, 44);
            ui1.Add(UserInterfacePieceNames.GreenProgressFill, 402, 647, 429, 12);
            ui1.Add(UserInterfacePieceNames.PurpleProgressFill, 402, 674, 429, 12);
            ui1.Add(UserInterfacePieceNames.RedProgressFill, 402, 701, 429, 12);
            ui1.Add(UserInterfacePieceNames.YellowProgressFill, 402, 728, 429, 12);
            ui1.Add(UserInterfacePieceNames.BlueProgressFill, 402, 755, 429, 12);
            ui1.Add(UserInterfacePieceNames.Unchecked, 756, 178, 68, 71);
            ui1.Add(UserInterfacePieceNames.Checked, 841, 178, 68, 71);
            ui1.Add(UserInterfacePieceNames.Slider, 869, 574, 24, 54);

            // Panel and parchment pieces come from a separate texture, UI2, whose pieces reach
            // down to y = 1508.
            var ui2 = new UserInterfaceTextureAtlas(Textures[TextureNames.UI2]);
            ui2.Add(UserInterfacePieceNames.LargePanel, 18, 25, 1316, 994);
            ui2.Add(UserInterfacePieceNames.LongPanel, 1365, 25, 634, 994);
            ui2.Add(UserInterfacePieceNames.SmallPanel, 18, 1095, 634, 413);
            ui2.Add(UserInterfacePieceNames.Parchment, 750, 1092, 523, 400);

            // Atlases are registered only after every piece has been added, keyed by the same
            // TextureNames they were cut from.
            UserInterfaceTextureAtlases.Add(TextureNames.UIIcons, uiIcons);
            UserInterfaceTextureAtlases.Add(TextureNames.UI1, ui1);
            UserInterfaceTextureAtlases.Add(TextureNames.UI2, ui2);
        }

        /// <summary>
        /// Loads the four effects under their enum keys. A missing .fx asset throws
        /// ContentLoadException during LoadContent.
        /// </summary>
        private static void LoadShaders(ContentManager content)
        {
            Globals.LoadMessage = "Adding more eye candy";
            Shaders = new Dictionary<ShaderNames, Effect>();
            LoadShader(content, ShaderNames.Grayscale, "fx/Grayscale");
            LoadShader(content, ShaderNames.Light, "fx/light");
            LoadShader(content, ShaderNames.Shadow, "fx/shadow");
            LoadShader(content, ShaderNames.MapMask, "fx/mapMask");
        }

        /// <summary>
        /// Runs after LoadEnemies. It stores the shared Skeleton texture, counts it, and then asks
        /// every enemy instance to load its own content.
        /// </summary>
        private static void LoadEnemyTextures(ContentManager content)
        {
            Globals.LoadMessage = "Making monsters hideous";
            EnemyTextures = new Dictionary<EnemyNames, Texture2D>()
            {
                { EnemyNames.Skeleton, content.Load<Texture2D>("gfx/Enemies/Skeleton")}
            };
            Globals.LoadCount++;

            // Each enemy loads through the same ContentManager, so textures that several enemies
            // share come from its cache rather than being loaded twice.
            foreach (Enemy enemy in Enemies)
            {
                enemy.LoadContent(content);
                Globals.LoadCount++;
            }
        }

        /// <summary>
        /// Fills Fonts with eleven SpriteFonts. The KenneyGradient entry is loaded as-is here, and
        /// LoadGradientFonts replaces it later.
        /// </summary>
        private static void LoadFonts(GraphicsDevice graphics, ContentManager content)
        {
            Globals.LoadMessage = "Adding the written word";
            Fonts = new Dictionary<FontNames, SpriteFont>();

            LoadFont(content, FontNames.UserInterfaceFont, "UserInterfaceFont");
            LoadFont(content, FontNames.UserInterfaceFontSmall, "UserInterfaceFontSmall");
            LoadFont(content, FontNames.HighTowerFont, "HighTowerFont");
            LoadFont(content, FontNames.UserInterfaceFontTiny, "UserInterfaceFontTiny");
            LoadFont(content, FontNames.UserInterfaceFontMedium, "UserInterfaceFontMedium");
            LoadFont(content, FontNames.KenneyGradient, "KenneyThickGradient");
            LoadFont(content, FontNames.Luminari, "LuminariFont");
            LoadFont(content, FontNames.LuminariMedium, "LuminariFontMedium");
            LoadFont(content, FontNames.LuminariSmall, "LuminariFontSmall");
            LoadFont(content, FontNames.LuminariTiny, "LuminariFontTiny");
            LoadFont(content, FontNames.SegoePrint, "SegoePrint");
        }

        /// <summary>
        /// Needs Fonts to already hold the KenneyGradient entry from LoadFonts. Before that, Fonts
        /// is null or lacks the key, and the indexer throws.
        /// </summary>
        public static void LoadGradientFonts(GraphicsDevice graphics)
        {
            // The font returned by FixBitmapFont is written back under the same key. Code that
            // reads Fonts afterwards gets it, while any reference taken earlier keeps whatever it
            // held.
            var font = Fonts[FontNames.KenneyGradient].FixBitmapFont(graphics);
            Fonts[FontNames.KenneyGradient] = font;

            // Counted as one more loading step, although no new asset is added.
            Globals.LoadCount++;
        }

        /// <summary>
        /// Builds every SpriteSheet through its constructor, which takes the content path and the
        /// width and height of a cell. Terrain sheets use the tile size, character sheets use the
        /// player size, and KeyItems uses a cell twice as wide and tall as a tile.
        /// </summary>
        private static void LoadTilesets(ContentManager content)
        {
            Globals.LoadMessage = "Picking up all the pieces";
            // Built first and also registered under "Tileset", so Globals.Tileset and
            // Tilesets["Tileset"] are the same object.
            Globals.Tileset = new SpriteSheet(content, "gfx/tiles/Tileset", Globals.TileWidth, Globals.TileHeight);

            Tilesets = new Dictionary<string, SpriteSheet>();
            LoadTileset(content, "Tileset", Globals.Tileset);
            // NPC001 uses the tile cell size, while the other townsfolk below use the player cell
            // size. Adding a character means picking the cell size that matches its sheet.
            LoadTileset(content, "NPC001", new SpriteSheet(content, "gfx/characters/NPC001", Globals.TileWidth, Globals.TileHeight));
            LoadTileset(content, "Player001", new SpriteSheet(content, "gfx/characters/player001", Globals.PlayerWidth, Globals.PlayerHeight));
            LoadTileset(content, "Player002", new SpriteSheet(content, "gfx/characters/player002", Globals.PlayerWidth, Globals.PlayerHeight));
            LoadTileset(content, "InnKeeper001", new SpriteSheet(content, "gfx/characters/InnKeeper001", Globals.PlayerWidth, Globals.PlayerHeight));
            LoadTileset(content, "Barmaid001", new SpriteSheet(content, "gfx/characters/Barmaid001", Globals.PlayerWidth, Globals.PlayerHeight));
            LoadTileset(content, "Farmer001", new SpriteSheet(content, "gfx/characters/Farmer001", Globals.PlayerWidth, Globals.PlayerHeight));
            LoadTileset(content, "Farmer002", new SpriteSheet(content, "gfx/characters/Farmer002", Globals.PlayerWidth, Globals.PlayerHeight));
            LoadTileset(content, "Merchant001", new SpriteSheet(content, "gfx/characters/Merchant001", Globals.PlayerWidth, Globals.PlayerHeight));
            LoadTileset(content, "Kid001", new SpriteSheet(content, "gfx/characters/Kid001", Globals.PlayerWidth, Globals.PlayerHeight));
            LoadTileset(content, "Sage001", new SpriteSheet(content, "gfx/characters/Sage001", Globals.PlayerWidth, Globals.PlayerHeight));
            LoadTileset(content, "Man001", new SpriteSheet(content, "gfx/characters/Man001", Globals.PlayerWidth, Globals.PlayerHeight));
            LoadTileset(content, "Man002", new SpriteSheet(content, "gfx/characters/Man002", Globals.PlayerWidth, Globals.PlayerHeight));

            LoadTileset(content, "UI_Tiles", new SpriteSheet(content, "gfx/ui/UI_Tiles", Globals.TileWidth, Globals.TileHeight));
            // Cells here are twice the tile width and twice the tile height, so an index into
            // KeyItems counts four-tile blocks rather than tiles.
            LoadTileset(content, "KeyItems", new SpriteSheet(content, "gfx/ui/KeyItems", (Globals.TileWidth * 2), (Globals.TileHeight * 2)));

            LoadTileset(content, "FarmA", new SpriteSheet(content, "gfx/tiles/FarmA", Globals.TileWidth, Globals.TileHeight));
            LoadTileset(content, "FarmB", new SpriteSheet(content, "gfx/tiles/FarmB", Globals.TileWidth, Globals.TileHeight));
            LoadTileset(content, "FortA", new SpriteSheet(content, "gfx/tiles/FortA", Globals.TileWidth, Globals.TileHeight));
            LoadTileset(content, "FortB", new SpriteSheet(content, "gfx/tiles/FortB", Globals.TileWidth, Globals.TileHeight));
            LoadTileset(content, "Tent", new SpriteSheet(content, "gfx/tiles/Tent", Globals.TileWidth, Globals.TileHeight));
            LoadTileset(content, "Inside", new SpriteSheet(content, "gfx/tiles/Inside", Globals.TileWidth, Globals.TileHeight));
            LoadTileset(content, "Outside", new SpriteSheet(content, "gfx/tiles/Outside", Globals.TileWidth, Globals.TileHeight));
            LoadTileset(content, "World", new SpriteSheet(content, "gfx/tiles/World", Globals.TileWidth, Globals.TileHeight));
            LoadTileset(content, "House", new SpriteSheet(content, "gfx/tiles/House", Globals.TileWidth, Globals.TileHeight));
            LoadTileset(content, "Castle", new SpriteSheet(content, "gfx/tiles/castle", Globals.TileWidth, Globals.TileHeight));
            LoadTileset(content, "Terrain", new SpriteSheet(content, "gfx/tiles/Terrain", Globals.TileWidth, Globals.TileHeight));
            LoadTileset(content, "EncounterTileset", new SpriteSheet(content, "gfx/tiles/EncounterTileset", Globals.TileWidth, Globals.TileHeight));
            LoadTileset(content, "Betwixt", new SpriteSheet(content, "gfx/tiles/Betwixt", Globals.TileWidth, Globals.TileHeight));
            LoadTileset(content, "Doors", new SpriteSheet(content, "gfx/tiles/Doors", Globals.TileWidth, Globals.TileHeight));
            LoadTileset(content, "RegionTileset", new SpriteSheet(content, "gfx/tiles/RegionTileset", Globals.TileWidth, Globals.TileHeight));
            LoadTileset(content, "Beach", new SpriteSheet(content, "gfx/tiles/Beach", Globals.TileWidth, Globals.TileHeight));
            LoadTileset(content, "Seagull001", new SpriteSheet(content, "gfx/characters/Seagull001", Globals.TileWidth, Globals.TileHeight));
            LoadTileset(content, "Shadows", new SpriteSheet(content, "gfx/tiles/Shadows", Globals.TileWidth, Globals.TileHeight));
            LoadTileset(content, "Bat", new SpriteSheet(content, "gfx/Animations/Bat", Globals.TileWidth, Globals.TileHeight));
        }

        /// <summary>
        /// Loads each map asset and configures it with a chain of calls whose result is the Map
        /// that gets stored. Maps reached from the overworld get IsFoundAt and ExitPoint values
        /// that match the World stairs in LoadStairs.
        /// </summary>
        public static void LoadMaps(ContentManager content)
        {
            Globals.LoadMessage = "Piecing the world together";
            Maps = new Dictionary<MapNames, Map>();
            // The overworld and the Intro below have no IsFoundAt or ExitPoint, since they are not
            // entered from a World stair.
            LoadMap(content, MapNames.World, content.Load<Map>("maps/World")
                                                          .HasName(MapNames.World)
                                                          .HasBackgroundTile(3)
                                                          .HasSong(SongNames.Music.OverworldProcia));

            LoadMap(content, MapNames.Intro, content.Load<Map>("maps/Intro")
                                                          .HasName(MapNames.Intro)
                                                          .HasBackgroundTile(324, 324, 323, 324)
                                                          .HasAmbientSound(SoundEffectNames.BeachWave)
                                                          .HasSong(SongNames.Music.Shipwreck));

            // IsFoundAt(10, 8) matches the World stair at (10, 8) that leads here. ExitPoint(10,
            // 9) is one tile south of it, facing South.
            LoadMap(content, MapNames.Procia, content.Load<Map>("maps/Procia")
                                                       .HasName(MapNames.Procia)
                                                       .HasBackgroundTile(0)
                                                       .IsATown()
                                                       .IsFoundAt(10, 8)
                                                       .ExitPoint(10, 9, FacingDirections.South)
                                                       .HasSong(SongNames.Music.ProciaTown));

            // The interior reuses the town's IsFoundAt and ExitPoint values, so both maps report
            // the same overworld position.
            LoadMap(content, MapNames.ProciaInterior, content.Load<Map>("maps/ProciaInterior")
                                                       .HasName(MapNames.ProciaInterior)
                                                       .HasBackgroundTile(1023)
                                                       .IsATown()
                                                       .IsAnInterior()
                                                       .IsFoundAt(10, 8)
                                                       .ExitPoint(10, 9, FacingDirections.South));

            // ProciaMine2 below copies these values exactly, so both mine maps share the World
            // stair at (24, 7) as their overworld location.
            LoadMap(content, MapNames.ProciaMine, content.Load<Map>("maps/ProciaMine")
                                                     .HasName(MapNames.ProciaMine)
                                                     .HasBackgroundTile(103)
                                                     .IsAMine()
                                                     .IsFoundAt(24, 7)
                                                     .ExitPoint(24, 8, FacingDirections.South)
                                                     .HasSong(SongNames.Music.ProciaMine));

            LoadMap(content, MapNames.ProciaMine2, content.Load<Map>("maps/ProciaMine2")
                                                     .HasName(MapNames.ProciaMine2)
                                                     .HasBackgroundTile(103)
                                                     .IsAMine()
                                                     .IsFoundAt(24, 7)
                                                     .ExitPoint(24, 8, FacingDirections.South)
                                                     .HasSong(SongNames.Music.ProciaMine));

            // The exit is one tile west of the entrance, at (52, 27) instead of (53, 27). That is
            // also where the cave's west stairs put the player back on the World map.
            LoadMap(content, MapNames.TravellersCave, content.Load<Map>("maps/TravellersCave")
                                           .HasName(MapNames.TravellersCave)
                                           .HasBackgroundTile(103)
                                           .IsACave()
                                           .IsFoundAt(53, 27)
                                           .ExitPoint(52, 27, FacingDirections.South)
                                           .HasSong(SongNames.Music.TravellersCave));

            // Shipwreck follows the pattern of the other maps: found at (4, 4) and exited at (4,
            // 5), one tile south. It also has an exit trigger and the beach wave ambient sound.
            LoadMap(content, MapNames.Shipwreck, content.Load<Map>("maps/Shipwreck")
                                           .HasName(MapNames.Shipwreck)
                                           .IsATown()
                                           .HasBackgroundTile(324, 0, 0, 324)
                                           .IsFoundAt(4, 4)
                                           .ExitPoint(4, 5, FacingDirections.South)
                                           .HasAmbientSound(SoundEffectNames.BeachWave)
                                           .HasExitTrigger()
                                           .HasSong(SongNames.Music.Shipwreck));

            // Found at (97, 31), the World stair into its south side. The second World stair into
            // this town, at (97, 26), is not what IsFoundAt records.
            LoadMap(content, MapNames.ItharaSouth, content.Load<Map>("maps/ItharaSouth")
                                               .HasName(MapNames.ItharaSouth)
                                               .HasBackgroundTile(0)
                                               .IsATown()
                                               .IsFoundAt(97, 31)
                                               .ExitPoint(97, 32, FacingDirections.South));

            LoadMap(content, MapNames.ItharaSouthInterior, content.Load<Map>("maps/ItharaSouthInterior")
                                               .HasName(MapNames.ItharaSouthInterior)
                                               .HasBackgroundTile(1023)
                                               .IsATown()
                                               .IsAnInterior()
                                               .IsFoundAt(97, 31)
                                               .ExitPoint(97, 32, FacingDirections.South));

            // The parallax background is named by a TextureNames value that LoadTextures has
            // already loaded. The map reuses the mine's song.
            LoadMap(content, MapNames.BetwixtTower, content.Load<Map>("maps/BetwixtTower")
                                               .HasName(MapNames.BetwixtTower)
                                               .HasBackgroundTile(36)
                                               .IsADungeon()
                                               .IsFoundAt(97, 22)
                                               .ExitPoint(97, 23, FacingDirections.South)
                                               .HasParallaxBackground(TextureNames.BetwixtTowerParallaxBackground)
                                               .HasSong(SongNames.Music.ProciaMine));
        }

        /// <summary>
        /// Loads the whole tile property list as one content asset and counts it as a single step.
        /// </summary>
        public static void LoadTiles(ContentManager content)
        {
            Globals.LoadMessage = "Seeing how things behave";
            TileProperties = content.Load<List<TileProperty>>("TileProperties");
            Globals.LoadCount++;
        }

        /// <summary>
        /// Registers named frame sequences per facing direction. The TileAnimationSet lookup finds
        /// sets with Single on Name, so every name here must be unique.
        /// </summary>
        public static void LoadAnimationSets()
        {
            Globals.LoadMessage = "Setting things in motion";
            AnimationSets = new List<TileAnimationSet>();
            // A two-frame layout: each direction owns a pair of frames, in the order South, North,
            // West, East. For example, West alternates frames 4 and 5.
            AnimationSets.Add(new TileAnimationSet("Player").SetDirection(FacingDirections.South, new[] { 0, 1 })
                                                            .SetDirection(FacingDirections.North, new[] { 2, 3 })
                                                            .SetDirection(FacingDirections.West, new[] { 4, 5 })
                                                            .SetDirection(FacingDirections.East, new[] { 6, 7 }));
            Globals.LoadCount++;

            // A four-frame walk cycle over three-frame blocks in the order North, East, South,
            // West. Each sequence goes out and back, so East plays 3, 4, 5, 4 and then starts
            // again at 3. Copy this block when adding a character whose sheet uses the same
            // layout.
            AnimationSets.Add(new TileAnimationSet("Player001").SetDirection(FacingDirections.North, new[] { 0, 1, 2, 1 })
                                                                .SetDirection(FacingDirections.East, new[] { 3, 4, 5, 4 })
                                                                .SetDirection(FacingDirections.South, new[] { 6, 7, 8, 7 })
                                                                .SetDirection(FacingDirections.West, new[] { 9, 10, 11, 10 }));
            Globals.LoadCount++;

            AnimationSets.Add(new TileAnimationSet("Player002").SetDirection(FacingDirections.North, new[] { 0, 1, 2, 1 })
                                                                .SetDirection(FacingDirections.East, new[] { 3, 4, 5, 4 })
                                                                .SetDirection(FacingDirections.South, new[] { 6, 7, 8, 7 })
                                                                .SetDirection(FacingDirections.West, new[] { 9, 10, 11, 10 }));
            Globals.LoadCount++;

            AnimationSets.Add(new TileAnimationSet("InnKeeper001").SetDirection(FacingDirections.North, new[] { 0, 1, 2, 1 })
                                                                .SetDirection(FacingDirections.East, new[] { 3, 4, 5, 4 })
                                                                .SetDirection(FacingDirections.South, new[] { 6, 7, 8, 7 })
                                                                .SetDirection(FacingDirections.West, new[] { 9, 10, 11, 10 }));
            Globals.LoadCount++;

            AnimationSets.Add(new TileAnimationSet("Barmaid001").SetDirection(FacingDirections.North, new[] { 0, 1, 2, 1 })
                                                                .SetDirection(FacingDirections.East, new[] { 3, 4, 5, 4 })
                                                                .SetDirection(FacingDirections.South, new[] { 6, 7, 8, 7 })
                                                                .SetDirection(FacingDirections.West, new[] { 9, 10, 11, 10 }));
            Globals.LoadCount++;

            AnimationSets.Add(new TileAnimationSet("Farmer001").SetDirection(FacingDirections.North, new[] { 0, 1, 2, 1 })
                                                                .SetDirection(FacingDirections.East, new[] { 3, 4, 5, 4 })
                                                                .SetDirection(FacingDirections.South, new[] { 6, 7, 8, 7 })
                                                                .SetDirection(FacingDirections.West, new[] { 9, 10, 11, 10 }));
            Globals.LoadCount++;

            AnimationSets.Add(new TileAnimationSet("Farmer002").SetDirection(FacingDirections.North, new[] { 0, 1, 2, 1 })
                                                                .SetDirection(FacingDirections.East, new[] { 3, 4, 5, 4 })
                                                                .SetDirection(FacingDirections.South, new[] { 6, 7, 8, 7 })
                                                                .SetDirection(FacingDirections.West, new[] { 9, 10, 11, 10 }));
            Globals.LoadCount++;

            AnimationSets.Add(new TileAnimationSet("Merchant001").SetDirection(FacingDirections.North, new[] { 0, 1, 2, 1 })
                                                                .SetDirection(FacingDirections.East, new[] { 3, 4, 5, 4 })
                                                                .SetDirection(FacingDirections.South, new[] { 6, 7, 8, 7 })
                                                                .SetDirection(FacingDirections.West, new[] { 9, 10, 11, 10 }));
            Globals.LoadCount++;

            AnimationSets.Add(new TileAnimationSet("Kid001").SetDirection(FacingDirections.North, new[] { 0, 1, 2, 1 })
                                                                .SetDirection(FacingDirections.East, new[] { 3, 4, 5, 4 })
                                                                .SetDirection(FacingDirections.South, new[] { 6, 7, 8, 7 })
                                                                .SetDirection(FacingDirections.West, new[] { 9, 10, 11, 10 }));
            Globals.LoadCount++;

            AnimationSets.Add(new TileAnimationSet("Sage001").SetDirection(FacingDirections.North, new[] { 0, 1, 2, 1 })
                                                                .SetDirection(FacingDirections.East, new[] { 3, 4, 5, 4 })
                                                                .SetDirection(FacingDirections.South, new[] { 6, 7, 8, 7 })
                                                                .SetDirection(FacingDirections.West, new[] { 9, 10, 11, 10 }));
            Globals.LoadCount++;

            // NPC001 uses the same two-frame layout as "Player", not the four-frame layout of the
            // townsfolk around it.
            AnimationSets.Add(new TileAnimationSet("NPC001").SetDirection(FacingDirections.South, new[] { 0, 1 })
                                                            .SetDirection(FacingDirections.North, new[] { 2, 3 })
                                                            .SetDirection(FacingDirections.West, new[] { 4, 5 })
                                                            .SetDirection(FacingDirections.East, new[] { 6, 7 }));
            Globals.LoadCount++;

            AnimationSets.Add(new TileAnimationSet("Man001").SetDirection(FacingDirections.North, new[] { 0, 1, 2, 1 })
                                                               .SetDirection(FacingDirections.East, new[] { 3, 4, 5, 4 })
                                                               .SetDirection(FacingDirections.South, new[] { 6, 7, 8, 7 })
                                                               .SetDirection(FacingDirections.West, new[] { 9, 10, 11, 10 }));
            Globals.LoadCount++;

            AnimationSets.Add(new TileAnimationSet("Man002").SetDirection(FacingDirections.North, new[] { 0, 1, 2, 1 })
                                                               .SetDirection(FacingDirections.East, new[] { 3, 4, 5, 4 })
                                                               .SetDirection(FacingDirections.South, new[] { 6, 7, 8, 7 })
                                                               .SetDirection(FacingDirections.West, new[] { 9, 10, 11, 10 }));
            Globals.LoadCount++;

            // The seagull's blocks come in a different order, South, West, East, North, so its
            // sheet cannot be swapped with the townsfolk sets without changing these indices.
            AnimationSets.Add(new TileAnimationSet("Seagull001").SetDirection(FacingDirections.South, new[] { 0, 1, 2, 1 })
                                                               .SetDirection(FacingDirections.West, new[] { 3, 4, 5, 4 })
                                                               .SetDirection(FacingDirections.East, new[] { 6, 7, 8, 7 })
                                                               .SetDirection(FacingDirections.North, new[] { 9, 10, 11, 10 }));
            Globals.LoadCount++;

            // These three sets define only South, and unlike the sets above they do not advance
            // Globals.LoadCount.
            AnimationSets.Add(new TileAnimationSet("Bat").SetDirection(FacingDirections.South, new[] { 0, 1, 2, 1 }));
            
            AnimationSets.Add(new TileAnimationSet("Fist").SetDirection(FacingDirections.South, new[] { 0, 1, 2, 1 }));
            AnimationSets.Add(new TileAnimationSet("Sword").SetDirection(FacingDirections.South, new[] { 0, 1, 2, 1 }));
        }

        /// <summary>
        /// Lists, per map, the tiles that move the player to another map or to another spot on the
        /// same map, with the direction to face on arrival. Arrival points sit one tile off the
        /// matching stair on the other side. Returning stairs never land the player on a stair tile
        /// of the destination list.
        /// </summary>
        public static void LoadStairs()
        {
            Globals.LoadMessage = "Building the stairway";
            Stairs = new Dictionary<MapNames, List<Stair>>();
            // Two side-by-side tiles, (15, 31) and (16, 31), send the player to the same World
            // point (6, 8), so a two-tile-wide exit works from either tile.
            LoadStairs(MapNames.Intro,
                            new List<Stair>
                            {
                                new Stair(15, 31, 7).GoesTo(MapNames.World, new Vector2(6, 8)).Facing(FacingDirections.East),
                                new Stair(16, 31, 7).GoesTo(MapNames.World, new Vector2(6, 8)).Facing(FacingDirections.East),
                            });
            // The first two coordinates of each World stair match the IsFoundAt of the map it
            // leads to in LoadMaps. For example, (53, 27) leads to TravellersCave, found at (53,
            // 27). ItharaSouth has two entrances: (97, 31) lands at (23, 46), and (97, 26) lands
            // at (23, 11).
            LoadStairs(MapNames.World,
                            new List<Stair>
                            {
                                new Stair(10, 8, 7).GoesTo(MapNames.Procia, new Vector2(0, 16)).Facing(FacingDirections.East),
                                new Stair(24, 7, 7).GoesTo(MapNames.ProciaMine, new Vector2(11, 47)).Facing(FacingDirections.North),
                                new Stair(53, 27, 7).GoesTo(MapNames.TravellersCave, new Vector2(2, 12)).Facing(FacingDirections.East),
                                new Stair(4, 4, 39).GoesTo(MapNames.Shipwreck, new Vector2(19, 21)).Facing(FacingDirections.North),
                                new Stair(97, 31, 39).GoesTo(MapNames.ItharaSouth, new Vector2(23, 46)).Facing(FacingDirections.North),
                                new Stair(97, 26, 39).GoesTo(MapNames.ItharaSouth, new Vector2(23, 11)).Facing(FacingDirections.South),
                                new Stair(97, 22, 39).GoesTo(MapNames.BetwixtTower, new Vector2(22, 27)).Facing(FacingDirections.North),
                            });
            // Town doors into the interior use HasTransition(false). Each one lands one tile above
            // its return stair. For example, the stair at (6, 14) lands at (5, 13), and the
            // interior's return stair sits at (5, 14).
            LoadStairs(MapNames.Procia,
                            new List<Stair>
                            {
                                new Stair(6, 14, 7).GoesTo(MapNames.ProciaInterior, new Vector2(5, 13)).Facing(FacingDirections.North).HasTransition(false),
                                new Stair(28, 14, 7).GoesTo(MapNames.ProciaInterior, new Vector2(7, 31)).Facing(FacingDirections.North).HasTransition(false),
                                new Stair(21, 14, 7).GoesTo(MapNames.ProciaInterior, new Vector2(27, 34)).Facing(FacingDirections.North).HasTransition(false),
                                new Stair(20, 23, 7).GoesTo(MapNames.ProciaInterior, new Vector2(52, 8)).Facing(FacingDirections.North).HasTransition(false),
                                new Stair(28, 23, 7).GoesTo(MapNames.ProciaInterior, new Vector2(52, 26)).Facing(FacingDirections.North).HasTransition(false),
                            });
            // Return stairs land one tile below the town stair they pair with. For example, (5,
            // 14) lands at (6, 15), just under the town stair at (6, 14). The two StairsUp entries
            // link (6, 3) and (30, 3), each landing one tile beside the other: (31, 3) and (5, 3).
            LoadStairs(MapNames.ProciaInterior,
                                   new List<Stair>
                                   {
                                       new Stair(5, 14, 7).GoesTo(MapNames.Procia, new Vector2(6, 15)).Facing(FacingDirections.South).HasTransition(false),
                                       new Stair(6, 3, 7).GoesTo(MapNames.ProciaInterior, new Vector2(31, 3)).Facing(FacingDirections.East).HasTransition(false).PlaySound(SoundEffectNames.StairsUp),
                                       new Stair(30, 3, 7).GoesTo(MapNames.ProciaInterior, new Vector2(5, 3)).Facing(FacingDirections.West).HasTransition(false).PlaySound(SoundEffectNames.StairsUp),
                                       new Stair(7, 32, 7).GoesTo(MapNames.Procia, new Vector2(28, 15)).Facing(FacingDirections.South).HasTransition(false),
                                       new Stair(27, 35, 7).GoesTo(MapNames.Procia, new Vector2(21, 15)).Facing(FacingDirections.South).HasTransition(false),
                                       new Stair(52, 9, 7).GoesTo(MapNames.Procia, new Vector2(20, 24)).Facing(FacingDirections.South).HasTransition(false),
                                       new Stair(52, 27, 7).GoesTo(MapNames.Procia, new Vector2(28, 24)).Facing(FacingDirections.South).HasTransition(false),
                                   });
            // Both exits are two tiles tall. The west pair lands at (52, 27) and sets the region
            // to "Procia". The east pair lands at (62, 20), sets the region to "Ithara" and sets
            // Chapter1Complete. The World cutscene triggers at (63, 20) and (62, 21) sit right
            // next to that arrival point.
            LoadStairs(MapNames.TravellersCave,
                                  new List<Stair>
                                  {
                                       new Stair(1, 11, 7).GoesTo(MapNames.World, new Vector2(52, 27)).Facing(FacingDirections.West).AfterTriggers(() => { Globals.RegionName = "Procia"; }),
                                       new Stair(1, 12, 7).GoesTo(MapNames.World, new Vector2(52, 27)).Facing(FacingDirections.West).AfterTriggers(() => { Globals.RegionName = "Procia"; }),
                                       new Stair(46, 11, 7).GoesTo(MapNames.World, new Vector2(62, 20)).Facing(FacingDirections.East).AfterTriggers(() => { Globals.RegionName = "Ithara"; WorldState.Chapter1Complete = true; }),
                                       new Stair(46, 12, 7).GoesTo(MapNames.World, new Vector2(62, 20)).Facing(FacingDirections.East).AfterTriggers(() => { Globals.RegionName = "Ithara"; WorldState.Chapter1Complete = true; }),
                                  });
            // The five stairs at x 21 to 25 on row 10 form one wide exit, all landing at World
            // (97, 25). That point is one tile north of the World stair (97, 26), which brings the
            // player back in at (23, 11), just below the middle of that row.
            LoadStairs(MapNames.ItharaSouth,
                                    new List<Stair>
                                    {
                                       new Stair(16, 33, 7).GoesTo(MapNames.ItharaSouthInterior, new Vector2(14, 8)).Facing(FacingDirections.North).HasTransition(false),
                                       new Stair(31, 33, 7).GoesTo(MapNames.ItharaSouthInterior, new Vector2(30, 26)).Facing(FacingDirections.North).HasTransition(false),
                                       new Stair(39, 33, 7).GoesTo(MapNames.ItharaSouthInterior, new Vector2(46, 26)).Facing(FacingDirections.North).HasTransition(false),
                                       new Stair(29, 22, 7).GoesTo(MapNames.ItharaSouthInterior, new Vector2(19, 47)).Facing(FacingDirections.North).HasTransition(false),
                                       new Stair(39, 22, 7).GoesTo(MapNames.ItharaSouthInterior, new Vector2(7, 47)).Facing(FacingDirections.North).HasTransition(false),
                                       new Stair(34, 9, 7).GoesTo(MapNames.ItharaSouthInterior, new Vector2(40, 8)).Facing(FacingDirections.North).HasTransition(false),
                                       new Stair(8, 22, 7).GoesTo(MapNames.ItharaSouthInterior, new Vector2(42, 62)).Facing(FacingDirections.North).HasTransition(false),
                                       new Stair(9, 22, 7).GoesTo(MapNames.ItharaSouthInterior, new Vector2(43, 62)).Facing(FacingDirections.North).HasTransition(false),
                                       new Stair(5, 11, 7).GoesTo(MapNames.ItharaSouthInterior, new Vector2(36, 45)).Facing(FacingDirections.West).HasTransition(false).PlaySound(SoundEffectNames.StairsUp),
                                       new Stair(8, 14, 7).GoesTo(MapNames.ItharaSouthInterior, new Vector2(56, 8)).Facing(FacingDirections.North).HasTransition(false),

                                       new Stair(21, 10, 7).GoesTo(MapNames.World, new Vector2(97, 25)).Facing(FacingDirections.North),
                                       new Stair(22, 10, 7).GoesTo(MapNames.World, new Vector2(97, 25)).Facing(FacingDirections.North),
                                       new Stair(23, 10, 7).GoesTo(MapNames.World, new Vector2(97, 25)).Facing(FacingDirections.North),
                                       new Stair(24, 10, 7).GoesTo(MapNames.World, new Vector2(97, 25)).Facing(FacingDirections.North),
                                       new Stair(25, 10, 7).GoesTo(MapNames.World, new Vector2(97, 25)).Facing(FacingDirections.North),
                                    });
            // Mirrors the ItharaSouth list: each exit lands one tile below its town stair. Inside
            // the building, (9, 2) leads to (29, 8), and (29, 9) comes back to (9, 3). The
            // StairsUp pair (10, 3) and (11, 21) links the floors with the same one-tile offset.
            LoadStairs(MapNames.ItharaSouthInterior,
                                 new List<Stair>
                                    {
                                       new Stair(14, 9, 7).GoesTo(MapNames.ItharaSouth, new Vector2(16, 34)).Facing(FacingDirections.South).HasTransition(false),
                                       new Stair(10, 3, 7).GoesTo(MapNames.ItharaSouthInterior, new Vector2(12, 21)).Facing(FacingDirections.East).HasTransition(false).PlaySound(SoundEffectNames.StairsUp),
                                       new Stair(11, 21, 7).GoesTo(MapNames.ItharaSouthInterior, new Vector2(9, 3)).Facing(FacingDirections.West).HasTransition(false).PlaySound(SoundEffectNames.StairsUp),
                                       new Stair(9, 2, 7).GoesTo(MapNames.ItharaSouthInterior, new Vector2(29, 8)).Facing(FacingDirections.North).HasTransition(false),
                                       new Stair(29, 9, 7).GoesTo(MapNames.ItharaSouthInterior, new Vector2(9, 3)).Facing(FacingDirections.South).HasTransition(false),
                                       new Stair(7, 48, 7).GoesTo(MapNames.ItharaSouth, new Vector2(39, 23)).Facing(FacingDirections.South).HasTransition(false),
                                       new Stair(19, 48, 7).GoesTo(MapNames.ItharaSouth, new Vector2(29, 23)).Facing(FacingDirections.South).HasTransition(false),
                                       new Stair(30, 27, 7).GoesTo(MapNames.ItharaSouth, new Vector2(31, 34)).Facing(FacingDirections.South).HasTransition(false),
                                       new Stair(46, 27, 7).GoesTo(MapNames.ItharaSouth, new Vector2(39, 34)).Facing(FacingDirections.South).HasTransition(false),
                                       new Stair(40, 9, 7).GoesTo(MapNames.ItharaSouth, new Vector2(34, 10)).Facing(FacingDirections.South).HasTransition(false),
                                       new Stair(42, 63, 7).GoesTo(MapNames.ItharaSouth, new Vector2(8, 23)).Facing(FacingDirections.South).HasTransition(false),
                                       new Stair(43, 63, 7).GoesTo(MapNames.ItharaSouth, new Vector2(9, 23)).Facing(FacingDirections.South).HasTransition(false),
                                       new Stair(37, 45, 7).GoesTo(MapNames.ItharaSouth, new Vector2(5, 12)).Facing(FacingDirections.South).HasTransition(false).PlaySound(SoundEffectNames.StairsUp),
                                       new Stair(56, 9, 7).GoesTo(MapNames.ItharaSouth, new Vector2(8, 15)).Facing(FacingDirections.South).HasTransition(false),
                                    });
        }

        /// <summary>
        /// Builds the per-map trigger lists: dialog, cutscene, step, tile and battle triggers, set
        /// by tile position. The delegates passed in run later, not here, so the methods they call
        /// (AudioManager, Item, Weapon, NPCs) only need to be loaded by the time a trigger fires.
        /// </summary>
        public static void LoadTriggers()
        {
            Globals.LoadMessage = "!";
            Triggers = new Dictionary<MapNames, List<Trigger>>();
            // Each string is a separate dialog line. The spaces at the ends of the first two lines
            // are kept as written.
            LoadTrigger(MapNames.Shipwreck, new List<Trigger>
            {
                new DialogTrigger(17, 10, new List<string>{ "Will I find a ", "ship back to ", "my betrothed?" }),
                new DialogTrigger(14, 15, new List<string>{ "No response..." }),
            });

            // Two cutscene tiles next to (62, 20), the point where the TravellersCave east exits
            // put the player on the World map.
            LoadTrigger(MapNames.World, new List<Trigger>
            {
                new CutsceneTrigger(63, 20, ElysiumSkies.Screens.ScreenNames.Intro),
                new CutsceneTrigger(62, 21, ElysiumSkies.Screens.ScreenNames.Intro),
            });

            // These step triggers sit on (5, 13) and (7, 31), the same tiles where the Procia
            // stairs put the player inside. They start the matching theme with repeat on.
            LoadTrigger(MapNames.ProciaInterior, new List<Trigger>
            {
                new StepTrigger(5, 13, (s) => { AudioManager.PlaySong(SongNames.Music.InnTheme, isRepeating: true); }),
                new StepTrigger(7, 31, (s) => { AudioManager.PlaySong(SongNames.Music.MerchantTheme, isRepeating: true); }),
            });

            // Two neighbouring tiles, (12, 45) and (11, 45), carry the same body. Whichever one
            // the player steps on first does the work.
            LoadTrigger(MapNames.ProciaMine, new List<Trigger>
            {
                new StepTrigger(12, 45, (s) =>
                {
                    // The shared WorldState flag makes the body run once. After either tile sets
                    // it, both tiles' checks fail.
                    if (WorldState.ProciaMine.BatsTriggered == false)
                    {
                        // The flag is set before the NPCs are shown. Setting it first keeps the
                        // effect from repeating even if a later step in this body throws.
                        WorldState.ProciaMine.BatsTriggered = true;

                        // Matches by exact map and name string, so renaming the NPC class's Name
                        // breaks this reveal without any compile error. Every matching NPC is
                        // revealed, not just the first.
                        foreach (NPC npc in NPCs.Where(x => x.Map == MapNames.ProciaMine && x.Name == "Batty McBatface"))
                        {
                            // Reset runs before IsVisible is set, so each NPC appears from
                            // whatever state Reset puts it in.
                            npc.Reset();
                            npc.IsVisible = true;
                        }

                        // One sound per trigger run, played after all matching NPCs have been
                        // revealed.
                        AudioManager.PlaySoundEffect(SoundEffectNames.Enemy.BatMiss01);
                    }
                }),

                new StepTrigger(11, 45, (s) =>
                {
                    // Same body as the trigger at (12, 45). A change to one needs the same change
                    // in the other.
                    if (WorldState.ProciaMine.BatsTriggered == false)
                    {
                        WorldState.ProciaMine.BatsTriggered = true;

                        foreach (NPC npc in NPCs.Where(x => x.Map == MapNames.ProciaMine && x.Name == "Batty McBatface"))
                        {
                            npc.Reset();
                            npc.IsVisible = true;
                        }

                        AudioManager.PlaySoundEffect(SoundEffectNames.Enemy.BatMiss01);
                    }
                }),
            });

            // Each Intro trigger gets a pair of delegates tied to a WorldState flag. The first
            // marks the trigger as activated when its flag is already set, and the second sets the
            // flag, so the trigger's state follows WorldState. The blue sparkle sheets are built
            // here from Textures, so LoadTextures must have run first.
            LoadTrigger(MapNames.Intro, new List<Trigger>
            {
                new TileTrigger(16, 9,
                                   (t) => { if(WorldState.Intro.Dialog1Triggered) t.IsActivated = true; },
                                   () => { WorldState.Intro.Dialog1Triggered = true; },
                                   new List<string>{ "Where am I?" },
                                   new SpriteSheet(Textures[TextureNames.SparkleBlue], 32, 32),
                                   FacingDirections.North),

                new TileTrigger(16, 14,
                                   (t) => { if(WorldState.Intro.Dialog2Triggered) t.IsActivated = true; },
                                   () => { WorldState.Intro.Dialog2Triggered = true; },
                                   new List<string>{ "I must find a ship", "to return to my love" },
                                   new SpriteSheet(Textures[TextureNames.SparkleBlue], 32, 32),
                                   FacingDirections.South),

                new BattleTrigger(16, 21,
                                   (t) => { if(WorldState.Intro.FightTriggered) t.IsActivated = true; },
                                   () => { WorldState.Intro.FightTriggered = true;},
                                   (s) => {
                                       // The two battle triggers at (16, 21) and (15, 21) share
                                       // FightTriggered and this same body, so the reward is given
                                       // by whichever tile the player fights on first.
                                       Globals.Player.FacingDirection = FacingDirections.South;
                                       // Turns the tutorial off after this first fight.
                                       Globals.ShowTutorial = false;
                                       // Lines are passed to ShowDialog as written, including the
                                       // empty line and the line starting with "<b>".
                                       s.ShowDialog(new List<string>()
                                                            {
                                                                "What was that?",
                                                                "Maybe I can use this",
                                                                "fang as a dagger?",
                                                                "",
                                                                "<b>Found a Crude Dagger",
                                                            });
                                       // The Weapon lookup needs the Weapons list filled by
                                       // Initialize. It returns a clone of the CrudeDagger
                                       // catalogue entry, not the stored entry, for the player's
                                       // weapon list.
                                       Globals.Player.Weapons.Add(Weapon(WeaponNames.CrudeDagger));
                                       // Calls the current map's OnOpen after the reward has been
                                       // added.
                                       Globals.CurrentMap.OnOpen();
                                       // Passes the string "Beach", which must match the name
                                       // ArtGalleryPieces uses for this background.
                                       ArtGalleryPieces.CheckBackground("Beach");
                                   },
                                   EnemyNames.BeachRat,
                                   TextureNames.Beach),

                new BattleTrigger(15, 21,
                                   (t) => { if(WorldState.Intro.FightTriggered) t.IsActivated = true; },
                                   () => { WorldState.Intro.FightTriggered = true;},
                                   (s) => {
                                       // Same reward body as the trigger at (16, 21); changes must
                                       // go into both.
                                       Globals.Player.FacingDirection = FacingDirections.South;
                                       Globals.ShowTutorial = false;
                                       s.ShowDialog(new List<string>()
                                                            {
                                                                "What was that?",
                                                                "Maybe I can use this",
                                                                "fang as a dagger?",
                                                                "",
                                                                "<b>Found a Crude Dagger",
                                                            });
                                       Globals.Player.Weapons.Add(Weapon(WeaponNames.CrudeDagger));
                                       Globals.CurrentMap.OnOpen();
                                       ArtGalleryPieces.CheckBackground("Beach");
                                   },
                                   EnemyNames.BeachRat,
                                   TextureNames.Beach),

                new TileTrigger(16, 27,
                                   (t) => { if(WorldState.Intro.Dialog3Triggered) t.IsActivated = true; },
                                   () => {
                                       // The flag is set in the same delegate that hands out the
                                       // tonic and the 10 gold, so they are tied to
                                       // Dialog3Triggered.
                                       WorldState.Intro.Dialog3Triggered = true;
                                       // The Item lookup needs Items from LoadContent, and adds a
                                       // clone of the Tonic entry.
                                       Globals.Player.Items.Add(Item(ItemNames.Tonic));
                                       // Adds a fixed 10 gold to whatever the player already has.
                                       Globals.Player.Gold += 10;
                                   },
                                   new List<string>{ "Whats this?", "Looks like someone", "dropped", "<b>a tonic", "<y>and 10 gold." },
                                   new SpriteSheet(Textures[TextureNames.SparkleBlue], 32, 32),
                                   FacingDirections.East),
            });
        }

        /// <summary>
        /// Creates a new AudioManager on the given ContentManager and registers songs and sound
        /// effects under their name keys. Triggers and maps that name a song or sound rely on it
        /// being registered here.
        /// </summary>
        public static void LoadAudio(ContentManager content)
        {
            Globals.LoadMessage = "Composing symphonies";
            // A new manager each call, so the one set up by an earlier call is replaced.
            AudioManager = new AudioManager(content);
            // Songs come from sfx/Music. The OverworldProcia, Shipwreck, ProciaTown, ProciaMine
            // and TravellersCave songs that LoadMaps names are registered here.
            AudioManager.LoadSong(SongNames.Music.Battle, "sfx/Music/Battle");
            AudioManager.LoadSong(SongNames.Music.BossBattle, "sfx/Music/BossBattle");
            AudioManager.LoadSong(SongNames.Music.OverworldProcia, "sfx/Music/OverworldProcia");
            AudioManager.LoadSong(SongNames.Music.OpeningCutscene, "sfx/Music/OpeningCutscene");
            AudioManager.LoadSong(SongNames.Music.ProciaMine, "sfx/Music/ProciaMine");
            AudioManager.LoadSong(SongNames.Music.ProciaTown, "sfx/Music/ProciaTown");
            AudioManager.LoadSong(SongNames.Music.Shipwreck, "sfx/Music/Shipwreck");
            AudioManager.LoadSong(SongNames.Music.TitleScreen, "sfx/Music/TitleScreen");
            AudioManager.LoadSong(SongNames.Music.TravellersCave, "sfx/Music/TravellersCave");
            AudioManager.LoadSong(SongNames.Music.VictoryFanfare, "sfx/Music/VictoryFanfare");
            AudioManager.LoadSong(SongNames.Music.MerchantTheme, "sfx/Music/MerchantTheme");
            AudioManager.LoadSong(SongNames.Music.InnTheme, "sfx/Music/InnTheme");
            AudioManager.LoadSong(SongNames.Music.LevelUp, "sfx/Music/LevelUp");
            AudioManager.LoadSong(SongNames.Music.BossBattleMiner, "sfx/Music/BossBattleMiner");
            AudioManager.LoadSong(SongNames.Music.ChapterOneComplete, "sfx/Music/ChapterOneComplete");
            AudioManager.LoadSong(SongNames.Music.InnOvernight, "sfx/Music/InnOvernight");

            // General sound effects, including StairsUp for the stairs and BeachWave for the Intro
            // and Shipwreck ambient sound.
            AudioManager.LoadSoundEffect(SoundEffectNames.Sword01, "sfx/sword01");
            AudioManager.LoadSoundEffect(SoundEffectNames.Miss, "sfx/Miss");
            AudioManager.LoadSoundEffect(SoundEffectNames.Fist01, "sfx/Fist01");
            AudioManager.LoadSoundEffect(SoundEffectNames.Cure01, "sfx/Cure01");
            AudioManager.LoadSoundEffect(SoundEffectNames.Invalid, "sfx/Invalid");
            AudioManager.LoadSoundEffect(SoundEffectNames.Fire01, "sfx/Fire01");
            AudioManager.LoadSoundEffect(SoundEffectNames.Pickaxe, "sfx/Pickaxe");
            AudioManager.LoadSoundEffect(SoundEffectNames.StairsUp, "sfx/StairsUp");
            AudioManager.LoadSoundEffect(SoundEffectNames.CaveIn, "sfx/Cave-In");
            AudioManager.LoadSoundEffect(SoundEffectNames.ChestOpen, "sfx/ChestOpen");
            AudioManager.LoadSoundEffect(SoundEffectNames.BeachWave, "sfx/BeachWave");
            AudioManager.LoadSoundEffect(SoundEffectNames.RunAway, "sfx/RunAway");
            AudioManager.LoadSoundEffect(SoundEffectNames.RunAwayFail, "sfx/RunAwayFail");

            AudioManager.LoadSoundEffect(SoundEffectNames.Seagull, "sfx/Seagull");
            AudioManager.LoadSoundEffect(SoundEffectNames.Danger, "sfx/Danger");

            // Enemy sounds are grouped by creature. BatMiss01, loaded from BatFlap, is the sound
            // the ProciaMine step triggers play.
            AudioManager.LoadSoundEffect(SoundEffectNames.Enemy.BatHit01, "sfx/Enemies/BatHit");
            AudioManager.LoadSoundEffect(SoundEffectNames.Enemy.BatAttack01, "sfx/Enemies/BatScreech");
            AudioManager.LoadSoundEffect(SoundEffectNames.Enemy.BatAttack02, "sfx/Enemies/BatScreenFlap");
            AudioManager.LoadSoundEffect(SoundEffectNames.Enemy.BatMiss01, "sfx/Enemies/BatFlap");
            AudioManager.LoadSoundEffect(SoundEffectNames.Enemy.BatDie, "sfx/Enemies/BatDie");
            AudioManager.LoadSoundEffect(SoundEffectNames.Enemy.VampireBatAttack02, "sfx/Enemies/VampireBatAttack2");
            
            AudioManager.LoadSoundEffect(SoundEffectNames.Enemy.RatHit01, "sfx/Enemies/RatHit");
            AudioManager.LoadSoundEffect(SoundEffectNames.Enemy.RatAttack01, "sfx/Enemies/RatAttack");
            AudioManager.LoadSoundEffect(SoundEffectNames.Enemy.RatAttack02, "sfx/Enemies/RatAttack2");
            AudioManager.LoadSoundEffect(SoundEffectNames.Enemy.RatMiss01, "sfx/Enemies/RatMiss");
            AudioManager.LoadSoundEffect(SoundEffectNames.Enemy.RatDie, "sfx/Enemies/RatDie");
            
            AudioManager.LoadSoundEffect(SoundEffectNames.Enemy.SkeletonHit01, "sfx/Enemies/SkeletonHit");
            AudioManager.LoadSoundEffect(SoundEffectNames.Enemy.SkeletonAttack01, "sfx/Enemies/SkeletonAttack");
            AudioManager.LoadSoundEffect(SoundEffectNames.Enemy.SkeletonAttack02, "sfx/Enemies/SkeletonAttack2");
            AudioManager.LoadSoundEffect(SoundEffectNames.Enemy.SkeletonMiss01, "sfx/Enemies/SkeletonMiss");
            AudioManager.LoadSoundEffect(SoundEffectNames.Enemy.SkeletonDie, "sfx/Enemies/SkeletonDie");
        }

        /// <summary>
        /// Maps a tileset name and tile index to the list of tile indices it cycles through.
        /// </summary>
        public static void LoadAnimatedTiles()
        {
            Globals.LoadMessage = "Moving the pieces";
            // Every frame list goes out and back: the Tileset entry for 32 plays 32, 128, 131,
            // 128, 32. For Beach, keys in a row step by 1, rows of keys step by 36 (1125, 1161,
            // 1197), frames in a list step by 9 (37, 46, 55, 64), and row starts step by 36 (37,
            // 73, 109). The keys 1061 to 1283 repeat the lists of 1125 to 1347 with keys 64 lower,
            // so both key groups animate identically.
            Database.AnimatedTiles = new Dictionary<Tuple<string, int>, List<int>>
            {
                {new Tuple<string, int>("Tileset", 32), new List<int>{ 32,  128, 131, 128,  32 }},
                {new Tuple<string, int>("Tileset", 33), new List<int>{ 33,  129, 132, 129,  33 }},
                {new Tuple<string, int>("Tileset", 34), new List<int>{ 34,  130, 133, 130,  34 }},
                {new Tuple<string, int>("Tileset", 64), new List<int>{ 64,  160, 163, 160,  64 }},
                {new Tuple<string, int>("Tileset", 65), new List<int>{ 65,  161, 164, 161,  65 }},
                {new Tuple<string, int>("Tileset", 66), new List<int>{ 66,  162, 165, 162,  66 }},
                {new Tuple<string, int>("Tileset", 96), new List<int>{ 96,  192, 195, 192,  96 }},
                {new Tuple<string, int>("Tileset", 97), new List<int>{ 97,  193, 196, 193,  97 }},
                {new Tuple<string, int>("Tileset", 98), new List<int>{ 98,  194, 197, 194,  98 }},

                // beaches
                {new Tuple<string, int>("Beach", 1125), new List<int>{  37,   46,  55,   64,  55,   46,  37 }},
                {new Tuple<string, int>("Beach", 1126), new List<int>{  38,   47,  56,   65,  56,   47,  38 }},
                {new Tuple<string, int>("Beach", 1127), new List<int>{  39,   48,  57,   66,  57,   48,  39 }},
                {new Tuple<string, int>("Beach", 1128), new List<int>{  40,   49,  58,   67,  58,   49,  40 }},
                {new Tuple<string, int>("Beach", 1129), new List<int>{  41,   50,  59,   68,  59,   50,  41 }},
                {new Tuple<string, int>("Beach", 1130), new List<int>{  42,   51,  60,   69,  60,   51,  42 }},
                {new Tuple<string, int>("Beach", 1131), new List<int>{  43,   52,  61,   70,  61,   52,  43 }},

                {new Tuple<string, int>("Beach", 1161), new List<int>{  73,  82,   91,  100,  91,   82,  73 }},
                {new Tuple<string, int>("Beach", 1162), new List<int>{  74,  83,   92,  101,  92,   83,  74 }},
                {new Tuple<string, int>("Beach", 1163), new List<int>{  75,  84,   93,  102,  93,   84,  75 }},
                {new Tuple<string, int>("Beach", 1164), new List<int>{  76,  85,   94,  103,  94,   85,  76 }},
                {new Tuple<string, int>("Beach", 1165), new List<int>{  77,  86,   95,  104,  95,   86,  77 }},
                {new Tuple<string, int>("Beach", 1166), new List<int>{  78,  87,   96,  105,  96,   87,  78 }},
                {new Tuple<string, int>("Beach", 1167), new List<int>{  79,  88,   97,  106,  97,   88,  79 }},

                {new Tuple<string, int>("Beach", 1197), new List<int>{ 109, 118,  127,  136, 127,  118, 109 }},
                {new Tuple<string, int>("Beach", 1198), new List<int>{ 110, 119,  128,  137, 128,  119, 110 }},
                {new Tuple<string, int>("Beach", 1199), new List<int>{ 111, 120,  129,  138, 129,  120, 111 }},
                {new Tuple<string, int>("Beach", 1200), new List<int>{ 112, 121,  130,  139, 130,  121, 112 }},
                {new Tuple<string, int>("Beach", 1201), new List<int>{ 113, 122,  131,  140, 131,  122, 113 }},
                {new Tuple<string, int>("Beach", 1202), new List<int>{ 114, 123,  132,  141, 132,  123, 114 }},
                {new Tuple<string, int>("Beach", 1203), new List<int>{ 115, 124,  133,  142, 133,  124, 115 }},

                {new Tuple<string, int>("Beach", 1233), new List<int>{ 145, 154,  163,  172, 163,  154, 145 }},
                {new Tuple<string, int>("Beach", 1234), new List<int>{ 146, 155,  164,  173, 164,  155, 146 }},
                {new Tuple<string, int>("Beach", 1235), new List<int>{ 147, 156,  165,  174, 165,  156, 147 }},
                {new Tuple<string, int>("Beach", 1236), new List<int>{ 148, 157,  166,  175, 166,  157, 148 }},
                {new Tuple<string, int>("Beach", 1237), new List<int>{ 149, 158,  167,  176, 167,  158, 149 }},
                {new Tuple<string, int>("Beach", 1238), new List<int>{ 150, 159,  168,  177, 168,  159, 150 }},
                {new Tuple<string, int>("Beach", 1239), new List<int>{ 151, 160,  169,  178, 169,  160, 151 }},

                {new Tuple<string, int>("Beach", 1269), new List<int>{ 181, 190,  199,  208, 199,  190, 181 }},
                {new Tuple<string, int>("Beach", 1270), new List<int>{ 182, 191,  200,  209, 200,  191, 182 }},
                {new Tuple<string, int>("Beach", 1271), new List<int>{ 183, 192,  201,  210, 201,  192, 183 }},
                {new Tuple<string, int>("Beach", 1272), new List<int>{ 184, 193,  202,  211, 202,  193, 184 }},
                {new Tuple<string, int>("Beach", 1273), new List<int>{ 185, 194,  203,  212, 203,  194, 185 }},
                {new Tuple<string, int>("Beach", 1274), new List<int>{ 186, 195,  204,  213, 204,  195, 186 }},
                {new Tuple<string, int>("Beach", 1275), new List<int>{ 187, 196,  205,  214, 205,  196, 187 }},

                {new Tuple<string, int>("Beach", 1305), new List<int>{ 217, 226,  235,  244, 235,  226, 217 }},
                {new Tuple<string, int>("Beach", 1306), new List<int>{ 218, 227,  236,  245, 236,  227, 218 }},
                {new Tuple<string, int>("Beach", 1307), new List<int>{ 219, 228,  237,  246, 237,  228, 219 }},
                {new Tuple<string, int>("Beach", 1308), new List<int>{ 220, 229,  238,  247, 238,  229, 220 }},
                {new Tuple<string, int>("Beach", 1309), new List<int>{ 221, 230,  239,  248, 239,  230, 221 }},
                {new Tuple<string, int>("Beach", 1310), new List<int>{ 222, 231,  240,  249, 240,  231, 222 }},
                {new Tuple<string, int>("Beach", 1311), new List<int>{ 223, 232,  241,  250, 241,  232, 223 }},

                {new Tuple<string, int>("Beach", 1341), new List<int>{ 253, 262,  271,  280, 271,  262, 253 }},
                {new Tuple<string, int>("Beach", 1342), new List<int>{ 254, 263,  272,  281, 272,  263, 254 }},
                {new Tuple<string, int>("Beach", 1343), new List<int>{ 255, 264,  273,  282, 273,  264, 255 }},
                {new Tuple<string, int>("Beach", 1344), new List<int>{ 256, 265,  274,  283, 274,  265, 256 }},
                {new Tuple<string, int>("Beach", 1345), new List<int>{ 257, 266,  275,  284, 275,  266, 257 }},
                {new Tuple<string, int>("Beach", 1346), new List<int>{ 258, 267,  276,  285, 276,  267, 258 }},
                {new Tuple<string, int>("Beach", 1347), new List<int>{ 259, 268,  277,  286, 277,  268, 259 }},

                {new Tuple<string, int>("Beach", 1061), new List<int>{  37,   46,  55,   64,  55,   46,  37 }},
                {new Tuple<string, int>("Beach", 1062), new List<int>{  38,   47,  56,   65,  56,   47,  38 }},
                {new Tuple<string, int>("Beach", 1063), new List<int>{  39,   48,  57,   66,  57,   48,  39 }},
                {new Tuple<string, int>("Beach", 1064), new List<int>{  40,   49,  58,   67,  58,   49,  40 }},
                {new Tuple<string, int>("Beach", 1065), new List<int>{  41,   50,  59,   68,  59,   50,  41 }},
                {new Tuple<string, int>("Beach", 1066), new List<int>{  42,   51,  60,   69,  60,   51,  42 }},
                {new Tuple<string, int>("Beach", 1067), new List<int>{  43,   52,  61,   70,  61,   52,  43 }},

                {new Tuple<string, int>("Beach", 1097), new List<int>{  73,  82,   91,  100,  91,   82,  73 }},
                {new Tuple<string, int>("Beach", 1098), new List<int>{  74,  83,   92,  101,  92,   83,  74 }},
                {new Tuple<string, int>("Beach", 1099), new List<int>{  75,  84,   93,  102,  93,   84,  75 }},
                {new Tuple<string, int>("Beach", 1100), new List<int>{  76,  85,   94,  103,  94,   85,  76 }},
                {new Tuple<string, int>("Beach", 1101), new List<int>{  77,  86,   95,  104,  95,   86,  77 }},
                {new Tuple<string, int>("Beach", 1102), new List<int>{  78,  87,   96,  105,  96,   87,  78 }},
                {new Tuple<string, int>("Beach", 1103), new List<int>{  79,  88,   97,  106,  97,   88,  79 }},

                {new Tuple<string, int>("Beach", 1133), new List<int>{ 109, 118,  127,  136, 127,  118, 109 }},
                {new Tuple<string, int>("Beach", 1134), new List<int>{ 110, 119,  128,  137, 128,  119, 110 }},
                {new Tuple<string, int>("Beach", 1135), new List<int>{ 111, 120,  129,  138, 129,  120, 111 }},
                {new Tuple<string, int>("Beach", 1136), new List<int>{ 112, 121,  130,  139, 130,  121, 112 }},
                {new Tuple<string, int>("Beach", 1137), new List<int>{ 113, 122,  131,  140, 131,  122, 113 }},
                {new Tuple<string, int>("Beach", 1138), new List<int>{ 114, 123,  132,  141, 132,  123, 114 }},
                {new Tuple<string, int>("Beach", 1139), new List<int>{ 115, 124,  133,  142, 133,  124, 115 }},

                {new Tuple<string, int>("Beach", 1169), new List<int>{ 145, 154,  163,  172, 163,  154, 145 }},
                {new Tuple<string, int>("Beach", 1170), new List<int>{ 146, 155,  164,  173, 164,  155, 146 }},
                {new Tuple<string, int>("Beach", 1171), new List<int>{ 147, 156,  165,  174, 165,  156, 147 }},
                {new Tuple<string, int>("Beach", 1172), new List<int>{ 148, 157,  166,  175, 166,  157, 148 }},
                {new Tuple<string, int>("Beach", 1173), new List<int>{ 149, 158,  167,  176, 167,  158, 149 }},
                {new Tuple<string, int>("Beach", 1174), new List<int>{ 150, 159,  168,  177, 168,  159, 150 }},
                {new Tuple<string, int>("Beach", 1175), new List<int>{ 151, 160,  169,  178, 169,  160, 151 }},

                {new Tuple<string, int>("Beach", 1205), new List<int>{ 181, 190,  199,  208, 199,  190, 181 }},
                {new Tuple<string, int>("Beach", 1206), new List<int>{ 182, 191,  200,  209, 200,  191, 182 }},
                {new Tuple<string, int>("Beach", 1207), new List<int>{ 183, 192,  201,  210, 201,  192, 183 }},
                {new Tuple<string, int>("Beach", 1208), new List<int>{ 184, 193,  202,  211, 202,  193, 184 }},
                {new Tuple<string, int>("Beach", 1209), new List<int>{ 185, 194,  203,  212, 203,  194, 185 }},
                {new Tuple<string, int>("Beach", 1210), new List<int>{ 186, 195,  204,  213, 204,  195, 186 }},
                {new Tuple<string, int>("Beach", 1211), new List<int>{ 187, 196,  205,  214, 205,  196, 187 }},

                {new Tuple<string, int>("Beach", 1241), new List<int>{ 217, 226,  235,  244, 235,  226, 217 }},
                {new Tuple<string, int>("Beach", 1242), new List<int>{ 218, 227,  236,  245, 236,  227, 218 }},
                {new Tuple<string, int>("Beach", 1243), new List<int>{ 219, 228,  237,  246, 237,  228, 219 }},
                {new Tuple<string, int>("Beach", 1244), new List<int>{ 220, 229,  238,  247, 238,  229, 220 }},
                {new Tuple<string, int>("Beach", 1245), new List<int>{ 221, 230,  239,  248, 239,  230, 221 }},
                {new Tuple<string, int>("Beach", 1246), new List<int>{ 222, 231,  240,  249, 240,  231, 222 }},
                {new Tuple<string, int>("Beach", 1247), new List<int>{ 223, 232,  241,  250, 241,  232, 223 }},

                {new Tuple<string, int>("Beach", 1277), new List<int>{ 253, 262,  271,  280, 271,  262, 253 }},
                {new Tuple<string, int>("Beach", 1278), new List<int>{ 254, 263,  272,  281, 272,  263, 254 }},
                {new Tuple<string, int>("Beach", 1279), new List<int>{ 255, 264,  273,  282, 273,  264, 255 }},
                {new Tuple<string, int>("Beach", 1280), new List<int>{ 256, 265,  274,  283, 274,  265, 256 }},
                {new Tuple<string, int>("Beach", 1281), new List<int>{ 257, 266,  275,  284, 275,  266, 257 }},
                {new Tuple<string, int>("Beach", 1282), new List<int>{ 258, 267,  276,  285, 276,  267, 258 }},
                {new Tuple<string, int>("Beach", 1283), new List<int>{ 259, 268,  277,  286, 277,  268, 259 }},
            };
        }

        /// <summary>
        /// Builds one instance of each Chest subclass and groups them by the chest's own Map. The
        /// first chest of a map creates its list and later ones join it. Each chest counts as one
        /// step.
        /// </summary>
        public static void LoadChests()
        {
            Globals.LoadMessage = "Hiding that sweet loot";
            Database.Chests = new Dictionary<MapNames, List<Chest>>();
            foreach (Type type in new Chest().GetType().Assembly.GetTypes().Where(x => x.IsSubclassOf(typeof(Chest))))
            {
                Chest chest = (Chest)Activator.CreateInstance(type);
                // ContainsKey before Add keeps a second chest for the same map from throwing
                // ArgumentException on the duplicate key.
                if (Chests.ContainsKey(chest.Map))
                {
                    Chests[chest.Map].Add(chest);
                    Globals.LoadCount++;
                }
                else
                {
                    Chests.Add(chest.Map, new List<Chest>() { chest });
                    Globals.LoadCount++;
                }
            }
        }

        /// <summary>
        /// Registers three videos under their enum keys. A missing video asset throws
        /// ContentLoadException like any other content.
        /// </summary>
        public static void LoadVideos(ContentManager content)
        {
            Globals.LoadMessage = "Bringing it all to life";
            Videos = new Dictionary<VideoNames, Microsoft.Xna.Framework.Media.Video>();
            LoadVideo(content, VideoNames.Opening, "vid/Opening");
            LoadVideo(content, VideoNames.Loading, "vid/Loading");
            LoadVideo(content, VideoNames.Logo, "vid/Logo");
        }
        
        /// <summary>
        /// Builds every Animation subclass, loads it, and stores it under its Name. Two classes
        /// whose Name values match make Dictionary.Add throw.
        /// </summary>
        public static void LoadAnimation(ContentManager content)
        {
            Globals.LoadMessage = "Keeping things in motion";
            Animations = new Dictionary<string, Animation.Animation>();
            foreach (Type type in new Animation.Animation().GetType().Assembly.GetTypes().Where(x => x.IsSubclassOf(typeof(Animation.Animation))))
            {
                // Instances are created before the type check below, so the two excluded types
                // must also have a public parameterless constructor, or CreateInstance throws
                // here.
                var animation = (Animation.Animation)Activator.CreateInstance(type);
                // Two types are skipped by exact full name. Renaming or moving either class makes
                // it pass this check, get loaded and be registered.
                if (type.FullName != "ElysiumSkies.Common.Animation.FrameAnimation" && type.FullName != "ElysiumSkies.Common.Animation.SparkleAnimation")
                {
                    animation.Load();
                    // The key is the Name the instance reports after Load, so a Name set inside
                    // Load is the one used.
                    Animations.Add(animation.Name, animation);
                    Globals.LoadCount++;
                }
            }
        }

        /// <summary>
        /// Lists door positions per map, with Procia the only map. Each Door takes four numbers.
        /// </summary>
        public static void LoadDoors()
        {
            Globals.LoadMessage = "Keeping people safe at night";
            Doors = new Dictionary<MapNames, List<Door>>();
            // The door tiles (21, 13), (28, 13), (20, 22) and (28, 22) are each one tile above the
            // Procia stairs at (21, 14), (28, 14), (20, 23) and (28, 23).
            LoadDoor(MapNames.Procia,
                            new List<Door>
                            {
                                new Door(21, 13, 0, 999),
                                new Door(28, 13, 11, 999),
                                new Door(20, 22, 4, 999),
                                new Door(28, 22, 5, 999)
                            });
        }

        /// <summary>
        /// Replaces KnownRegions with a new list of RegionCount false values, so code holding the
        /// old list does not see the reset.
        /// </summary>
        public static void ResetKnownRegions()
        {
            KnownRegions = new List<bool>();

            // With RegionCount = 4 this gives indices 0 to 3. A RegionCount of zero or below gives
            // an empty list.
            for (int i = 0; i < RegionCount; i++)
            {
                KnownRegions.Add(false);
            }
        }

        /// <summary>
        /// Runs each frame after Initialize: it adds the frame's elapsed time to the global clock
        /// and checks every merit not yet unlocked.
        /// </summary>
        public static void Update(GameTime gameTime)
        {
            // Elapsed time goes through milliseconds into a TimeSpan and is added to the total
            // kept in Globals.
            Globals.RunningTime += TimeSpan.FromMilliseconds(gameTime.ElapsedGameTime.TotalMilliseconds);

            // unlock merits
            foreach (Merit merit in Merits)
            {
                // Only merits whose IsUnlocked is false are validated. This loop never writes
                // IsUnlocked, so whether a merit is checked again next frame depends on the
                // merit's own state.
                if (merit.IsUnlocked == false)
                {
                    if (merit.Validate())
                    {
                        // Adds the same object from Merits, not a copy, so MeritsUnlocked and
                        // Merits share instances.
                        MeritsUnlocked.Add(merit);
                    }
                }
            }
        }

        /// <summary>
        /// Single throws InvalidOperationException when no set or more than one set has this name,
        /// so callers must use a name registered in LoadAnimationSets.
        /// </summary>
        public static TileAnimationSet TileAnimationSet(string name)
        {
            return AnimationSets.Single(x => x.Name == name);
        }

        /// <summary>
        /// Finds the catalogue entry whose Id matches and returns the result of its Clone, cast
        /// back to Item. A missing or duplicate Id throws InvalidOperationException from Single.
        /// </summary>
        public static Item Item(ItemNames name)
        {
            Item i = Items.Single(x => x.Id == name);
            // Callers get what Clone returns, not the entry kept in Items.
            return (Item)i.Clone();
        }

        /// <summary>
        /// Same pattern as the Item lookup: Single on Id, then Clone. It works once Initialize has
        /// filled Armors.
        /// </summary>
        public static Armor Armor(ArmorNames name)
        {
            Armor a = Armors.Single(x => x.Id == name);
            return (Armor)a.Clone();
        }

        /// <summary>
        /// Used by the intro battle reward. Weapons must be filled by Initialize, or Single throws
        /// ArgumentNullException on the null list.
        /// </summary>
        public static Weapon Weapon(WeaponNames name)
        {
            Weapon w = Weapons.Single(x => x.Id == name);
            return (Weapon)w.Clone();
        }

        /// <summary>
        /// Same Single and Clone pattern over Shields, filled by Initialize.
        /// </summary>
        public static Shield Shield(ShieldNames name)
        {
            Shield s = Shields.Single(x => x.Id == name);
            return (Shield)s.Clone();
        }

        /// <summary>
        /// Same pattern over the enemies built in LoadContent. A missing EnemyNames value throws,
        /// so any name a trigger or encounter list uses must belong to an Enemy subclass.
        /// </summary>
        public static Enemy Enemy(EnemyNames name)
        {
            Enemy enemy = Enemies.Single(x => x.Id == name);
            return (Enemy)enemy.Clone();
        }

        /// <summary>
        /// Same pattern over Spells, which exist only after LoadContent has run LoadSpells.
        /// </summary>
        public static Spell Spell(SpellNames name)
        {
            Spell s = Spells.Single(x => x.Id == name);
            return (Spell)s.Clone();
        }
    }
}
