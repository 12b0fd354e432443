/*
 * Tracks which gallery monsters and backgrounds the player has unlocked, in a static string-keyed
 * dictionary that starts with every known key set to false. CheckMonster and CheckBackground set
 * an entry to true and then write the whole dictionary straight away through
 * ArtGallerySaveFile.Save. Load applies "name:flag" lines from that file over the defaults.
 * ArtGalleryPiece is a separate display model that pairs a name, texture and unlock flag, and it
 * can be built from an Enemy. Save here returns comma-separated 0/1 flags without keys, a
 * different format from the key:value lines the save file writes.
 */
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework.Graphics;
using ElysiumSkies.Common.Data.Objects;

namespace ElysiumSkies.Common.Data
{
    public class ArtGalleryPiece
    {
        public Enemy Enemy { get; set; }
        public string Name { get; set; }
        public Texture2D Texture { get; set; }
        public bool IsUnlocked { get; set; }
        /// <summary>
        /// Derived, not stored: true exactly when an Enemy was assigned, so pieces made with the
        /// name/texture constructor never count as monsters.
        /// </summary>
        public bool IsMonster { get { return Enemy != null; } }
        public string FlavorText { get; set; }

        public ArtGalleryPiece()
        {
        }

        public ArtGalleryPiece(string name, Texture2D texture, bool isUnlocked, string flavorText)
        {
            Name = name;
            Texture = texture;
            IsUnlocked = isUnlocked;
            FlavorText = flavorText;
        }

        /// <summary>
        /// Name and Texture are read from the enemy once, here; FlavorText stays null, and a null
        /// enemy throws at enemy.Name.
        /// </summary>
        public ArtGalleryPiece(Enemy enemy, bool isUnlocked)
        {
            Enemy = enemy;
            Name = enemy.Name;
            Texture = enemy.Texture;
            IsUnlocked = isUnlocked;
        }
    }

    public static class ArtGalleryPieces
    {
        public static class Backgrounds
        {
            public const string Beach = "Beach";
            public const string Cave = "Cave";
            public const string CrystalForest = "CrystalForest";
            public const string Desert = "Desert";
            public const string Forest = "Forest";
            public const string Grassland = "Grassland";
            public const string Hills = "Hills";
            public const string InnerCave = "InnerCave";
            public const string LavaFields = "LavaFields";
            public const string Mine = "Mine";
            public const string MineAdit = "MineAdit";
            public const string Beach2 = "Beach2";
        }

        public static class Monsters
        {
            public const string Bat = "Bat";
            public const string Rat = "Rat";
            public const string Skeleton = "Skeleton";
            public const string SkeletonV2 = "SkeletonV2";
            public const string SkeletonMiner = "SkeletonMiner";
            public const string VampireBat = "VampireBat";
        }

        /// <summary>
        /// Keys are the Monsters and Backgrounds constants; values are the unlock flags.
        /// </summary>
        public static Dictionary<string, bool> Unlocked { get; set; }
        
        /// <summary>
        /// Seeds all 18 keys (6 monsters, 12 backgrounds) as locked; Dictionary.Add throws on a
        /// repeated key, so each constant must stay distinct.
        /// </summary>
        static ArtGalleryPieces()
        {
            Unlocked = new Dictionary<string, bool>();
            Unlocked.Add(Monsters.Bat, false);
            Unlocked.Add(Monsters.Rat, false);
            Unlocked.Add(Monsters.Skeleton, false);
            Unlocked.Add(Monsters.SkeletonV2, false);
			Unlocked.Add(Monsters.SkeletonMiner, false);
			Unlocked.Add(Monsters.VampireBat, false);
            Unlocked.Add(Backgrounds.Beach, false);
            Unlocked.Add(Backgrounds.Cave, false);
            Unlocked.Add(Backgrounds.CrystalForest, false);
            Unlocked.Add(Backgrounds.Desert, false);
            Unlocked.Add(Backgrounds.Forest, false);
            Unlocked.Add(Backgrounds.Grassland, false);
            Unlocked.Add(Backgrounds.Hills, false);
            Unlocked.Add(Backgrounds.InnerCave, false);
            Unlocked.Add(Backgrounds.LavaFields, false);
            Unlocked.Add(Backgrounds.Mine, false);
            Unlocked.Add(Backgrounds.MineAdit, false);
            Unlocked.Add(Backgrounds.Beach2, false);
        }

        /// <summary>
        /// Emits one flag per entry in the dictionary's enumeration order, e.g. only Bat unlocked
        /// gives "1,0,0,..."; the Substring drops the trailing comma, and on an empty dictionary
        /// the length of -1 makes it throw.
        /// </summary>
        public static string Save()
        {
            StringBuilder unlocked = new StringBuilder();
            foreach (var piece in Unlocked)
            {
                if (piece.Value)
                {
                    unlocked.Append("1,");
                }
                else
                {
                    unlocked.Append("0,");
                }
            }

            return unlocked.ToString().Substring(0, unlocked.ToString().Length - 1);
        }

        /// <summary>
        /// Each line is split on ':', so "Bat:1" sets Bat to true; any value other than exactly "1"
        /// means locked, and a line with no ':' throws at parts[1].
        /// </summary>
        public static void Load(List<string> lines)
        {
            foreach (var piece in lines)
            {
                var parts = piece.Split(':');
                var name = parts[0];
                var unlocked = parts[1] == "1" ? true : false;
                // The indexer assigns, so a name missing from the defaults is added rather than
                // rejected.
                ArtGalleryPieces.Unlocked[name] = unlocked;
            }
        }

        /// <summary>
        /// Enum values with no case here change nothing but still trigger a save.
        /// </summary>
        public static void CheckMonster(EnemyNames name)
        {
            switch (name)
            {
                case EnemyNames.Bat:
                    Unlocked[Monsters.Bat] = true;
                    break;
                case EnemyNames.Rat:
                    Unlocked[Monsters.Rat] = true;
                    break;
                case EnemyNames.Skeleton:
                    Unlocked[Monsters.Skeleton] = true;
                    break;
                case EnemyNames.SkeletonV2:
                    Unlocked[Monsters.SkeletonV2] = true;
                    break;
                case EnemyNames.SkeletonMiner:
                    Unlocked[Monsters.SkeletonMiner] = true;
                    break;
                case EnemyNames.VampireBat:
                    Unlocked[Monsters.VampireBat] = true;
                    break;
            }

            // Saves on every call, even when the entry was already unlocked.
            ArtGallerySaveFile.Save();
        }

        public static void CheckBackground(string name)
        {
            // Unlike CheckMonster there is no mapping, so any string becomes a key and is written
            // out by the next save.
            Unlocked[name] = true;

            ArtGallerySaveFile.Save();
        }
    }
}
