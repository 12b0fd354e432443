/*
 * Holds one save slot as strings, one property per line of a text file. The constructor maps a
 * list of lines onto the properties. Save refreshes the properties from the live player, map and
 * global state and writes them back in the same order, each line ending in CRLF. List-like fields
 * such as inventories and chest states are joined with commas. The constructor accepts lines with
 * or without a leading slot number and tolerates short input. GetFilename turns slots 1 to 5 into
 * fixed file names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Maps;
using Microsoft.Xna.Framework;

namespace ElysiumSkies.Common.Data
{
    public class SaveFile
    {
        /// <summary>
        /// _slot is the constructor argument and is what Save writes as the first line. Slot is the
        /// number parsed from the lines, so the two can differ.
        /// </summary>
        private int _slot;
        public static string Filename1 = "Save001.sav";
        public static string Filename2 = "Save002.sav";
        public static string Filename3 = "Save003.sav";
        public static string Filename4 = "Save004.sav";
        public static string Filename5 = "Save005.sav";
        public static string AutosaveFilename = "Autosave.sav";

        public int Slot { get; set; }

        public string PlayerName { get; set; }

        public string Timestamp { get; set; }

        public string Gender { get; set; }

        public string Map { get; set; }

        public string Position { get; set; }

        public string HP { get; set; }

        public string MP { get; set; }

        public string Gold { get; set; }

        public string Experience { get; set; }

        public string Level { get; set; }

        public string Attack { get; set; }

        public string Defense { get; set; }

        public string Steps { get; set; }

        public string TimeOfDay { get; set; }

        public string WeaponEquipped { get; set; }

        public string ArmorEquipped { get; set; }

        public string ShieldEquipped { get; set; }

        public string Weapons { get; set; }

        public string Armor { get; set; }

        public string Shields { get; set; }

        public string Items { get; set; }

        public string Spells { get; set; }

        public string Chests { get; set; }

        public string WorldState { get; set; }

        public string Merits { get; set; }

        public string KnownRegions { get; set; }

        public SaveFile(int slot, List<string> lines)
        {
            // Defaulted here because input that ends before the known-regions line never assigns
            // it.
            KnownRegions = string.Empty;

            _slot = slot;
            // The offset is subtracted from every field index below. With offset 1, PlayerName is
            // read from lines[0] and KnownRegions from lines[25].
            var offset = 0;

            if (lines.Count > 0)
            {
                // A first line that is not an integer means the lines begin directly with the
                // player name. In that case the slot comes from the argument and every later index
                // shifts down by one.
                if (!int.TryParse(lines[0], out var _))
                {
                    offset = 1;
                    //old files do not store slot...; we'll just add it manually
                    Slot = slot;
                }
                else if (lines.Count > 0)
                {
                    // TryParse has just accepted this same text as an integer.
                    Slot = Convert.ToInt32(lines[0]);
                }
            }

            // Each field is read only if there are enough lines, so fields past the end of short
            // input stay null.
            if (lines.Count > 1 - offset)
            {
                PlayerName = lines[1 - offset];
            }

            if (lines.Count > 2 - offset)
            {
                Timestamp = lines[2 - offset];
            }

            if (lines.Count > 3 - offset)
            {
                Gender = lines[3 - offset];
            }

            if (lines.Count > 4 - offset)
            {
                Map = lines[4 - offset];
            }

            if (lines.Count > 5 - offset)
            {
                Position = lines[5 - offset];
            }

            if (lines.Count > 6 - offset)
            {
                HP = lines[6 - offset];
            }

            if (lines.Count > 7 - offset)
            {
                MP = lines[7 - offset];
            }

            if (lines.Count > 8 - offset)
            {
                Gold = lines[8 - offset];
            }

            if (lines.Count > 9 - offset)
            {
                Experience = lines[9 - offset];
            }

            if (lines.Count > 10 - offset)
            {
                Level = lines[10 - offset];
            }

            if (lines.Count > 11 - offset)
            {
                Attack = lines[11 - offset];
            }

            if (lines.Count > 12 - offset)
            {
                Defense = lines[12 - offset];
            }

            if (lines.Count > 13 - offset)
            {
                Steps = lines[13 - offset];
            }

            if (lines.Count > 14 - offset)
            {
                TimeOfDay = lines[14 - offset];
            }

            if (lines.Count > 15 - offset)
            {
                WeaponEquipped = lines[15 - offset];
            }

            if (lines.Count > 16 - offset)
            {
                ArmorEquipped = lines[16 - offset];
            }

            if (lines.Count > 17 - offset)
            {
                ShieldEquipped = lines[17 - offset];
            }

            if (lines.Count > 18 - offset)
            {
                Weapons = lines[18 - offset];
            }

            if (lines.Count > 19 - offset)
            {
                Armor = lines[19 - offset];
            }

            if (lines.Count > 20 - offset)
            {
                Shields = lines[20 - offset];
            }

            if (lines.Count > 21 - offset)
            {
                Items = lines[21 - offset];
            }

            if (lines.Count > 22 - offset)
            {
                Spells = lines[22 - offset];
            }

            if (lines.Count > 23 - offset)
            {
                Chests = lines[23 - offset];
            }

            if (lines.Count > 24 - offset)
            {
                WorldState = lines[24 - offset];
            }

            if (lines.Count > 25 - offset)
            {
                Merits = lines[25 - offset];
            }

            if (lines.Count > 26 - offset)
            {
                // This is the last field read; any further lines are ignored.
                KnownRegions = lines[26 - offset];
            }
        }

        /// <summary>
        /// WeaponEquipped, ArmorEquipped and ShieldEquipped are overwritten only when an equipped
        /// item of that kind is found. Otherwise they keep whatever value they already had, such as
        /// one read by the constructor.
        /// </summary>
        public void Save(string filename)
        {
            var player = Globals.Player;
            var pos = player.Position.RemoveOffset();
            TimeSpan time = Globals.RunningTime;

            PlayerName = player.Name;
            // Only the Hours component is written, so a running time of 26 h 5 min 3 s is saved as
            // 02:05:03.
            Timestamp = $"{time.Hours:D2}:{time.Minutes:D2}:{time.Seconds:D2}";
            Gender = player.Gender == Objects.Gender.Male ? "Male" : "Female";
            // Fallback name used when no map is loaded.
            var map = "Intro"; //just in case

            if (Globals.CurrentMap != null)
                map = Globals.MapNameToString(Globals.CurrentMap.Name);

            Map = map;
            // Written as "x,y" from the position after RemoveOffset.
            Position = $"{pos.X},{pos.Y}";
            // HP and MP are written as "current/max", for example "12/20".
            HP = $"{player.HP}/{player.MaxHP}";
            MP = $"{player.MP}/{player.MaxMP}";
            Gold = $"{player.Gold}";
            Experience = $"{player.Experience}";
            Level = $"{player.Level}";
            Attack = $"{player.BaseAttack}";
            Defense = $"{player.BaseDefense}";
            Steps = $"{Globals.Steps}";
            // A null time-of-day string becomes an empty line.
            TimeOfDay = Globals.Time.TimeOfDayString ?? "";

            var builder = new StringBuilder();

            // Builds "A,B,C," and then drops the final comma. Equipped state is recorded
            // separately by name.
            foreach (var weapon in player.Weapons)
            {
                builder.Append(weapon.Name + ",");
                if (weapon.IsEquipped)
                {
                    WeaponEquipped = weapon.Name;
                }
            }

            Weapons = string.Empty;
            // The trailing comma is trimmed only when something was appended, because Substring(0,
            // -1) would throw on an empty builder. An empty inventory therefore saves an empty
            // line.
            if (builder.ToString().Length > 0)
                Weapons = builder.ToString().Substring(0, builder.ToString().Length - 1);

            builder = new StringBuilder();

            foreach (var armor in player.Armor)
            {
                builder.Append(armor.Name + ",");
                if (armor.IsEquipped)
                {
                    ArmorEquipped = armor.Name;
                }
            }

            Armor = string.Empty;
            if (builder.ToString().Length > 0)
                Armor = builder.ToString().Substring(0, builder.ToString().Length - 1);

            builder = new StringBuilder();

            foreach (var shield in player.Shields)
            {
                builder.Append(shield.Name + ",");
                if (shield.IsEquipped)
                {
                    ShieldEquipped = shield.Name;
                }
            }

            Shields = string.Empty;
            if (builder.ToString().Length > 0)
                Shields = builder.ToString().Substring(0, builder.ToString().Length - 1);

            builder = new StringBuilder();

            foreach (var item in player.Items)
            {
                builder.Append(item.Name + ",");
            }

            Items = string.Empty;
            if (builder.ToString().Length > 0)
                Items = builder.ToString().Substring(0, builder.ToString().Length - 1);

            builder = new StringBuilder();

            foreach (var spell in player.Spells)
            {
                builder.Append(spell.Name + ",");
            }

            Spells = string.Empty;
            if (builder.ToString().Length > 0)
                Spells = builder.ToString().Substring(0, builder.ToString().Length - 1);

            // file content
            builder = new StringBuilder();
            // The order of these appends must match the indices the constructor reads. The first
            // line comes from _slot, not from Slot.
            builder.Append($"{_slot}\r\n");
            builder.Append(PlayerName + "\r\n");
            builder.Append(Timestamp + "\r\n");
            builder.Append(Gender + "\r\n");
            builder.Append(Map + "\r\n");
            builder.Append(Position + "\r\n");
            builder.Append(HP + "\r\n");
            builder.Append(MP + "\r\n");
            builder.Append(Gold + "\r\n");
            builder.Append(Experience + "\r\n");
            builder.Append(Level + "\r\n");
            builder.Append(Attack + "\r\n");
            builder.Append(Defense + "\r\n");
            builder.Append(Steps + "\r\n");
            builder.Append(TimeOfDay + "\r\n");
            builder.Append(WeaponEquipped + "\r\n");
            builder.Append(ArmorEquipped + "\r\n");
            builder.Append(ShieldEquipped + "\r\n");
            builder.Append(Weapons + "\r\n");
            builder.Append(Armor + "\r\n");
            builder.Append(Shields + "\r\n");
            builder.Append(Items + "\r\n");
            builder.Append(Spells + "\r\n");

            // Chests from every list in Database.Chests are gathered into one list so they can be
            // sorted by Id.
            var chests = new List<Chest>();

            foreach (var chestList in Database.Chests)
            {
                foreach (var chest in chestList.Value)
                {
                    chests.Add(chest);
                }
            }

            var chestsBuilder = new StringBuilder();

            // Sorting by Id gives each position a fixed chest. For example, Ids 0 opened, 1 closed
            // and 2 opened produce "1,0,1".
            foreach (var chest in chests.OrderBy(x => x.Id))
            {
                var value = chest.IsOpened ? "1" : "0";
                chestsBuilder.Append(value + ",");
            }

            Chests = chestsBuilder.ToString().Substring(0, chestsBuilder.ToString().Length - 1);

            builder.Append(Chests + "\r\n");

            // World flags are added as one comma-separated line produced by
            // WorldState.ToSaveState.
            WorldState = Data.WorldState.ToSaveState();

            builder.Append(WorldState + "\r\n");

            var merits = new List<Merit>();

            foreach (var merit in Database.Merits)
            {
                merits.Add(merit);
            }

            var meritsBuilder = new StringBuilder();

            // Merits are likewise sorted by Id, with 1 for each unlocked merit and 0 for each
            // locked one.
            foreach (var merit in merits.OrderBy(x => x.Id))
            {
                var value = merit.IsUnlocked ? "1" : "0";
                meritsBuilder.Append(value + ",");
            }

            Merits = meritsBuilder.ToString().Substring(0, meritsBuilder.ToString().Length - 1);

            builder.Append(Merits + "\r\n");

            var regions = new StringBuilder();

            // Each region is written as 1 or 0 in the order the collection enumerates them.
            foreach (var region in Database.KnownRegions)
            {
                var value = (region ? "1" : "0");
                regions.Append(value + ",");
            }

            KnownRegions = regions.ToString().Substring(0, regions.ToString().Length - 1);

            builder.Append(KnownRegions + "\r\n");

            try
            {
                // Any write error is printed to the console and then rethrown with its original
                // stack, so the caller still sees the failure.
                global::ElysiumSkies.Common.IO.File.WriteAllText(filename, builder.ToString());
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }

        /// <summary>
        /// Only slots 1 to 5 have names. Any other slot, including 0, returns an empty string, and
        /// the autosave name is never returned here.
        /// </summary>
        public static string GetFilename(int slot)
        {
            switch (slot)
            {
                case 1:
                    return Filename1;
                case 2:
                    return Filename2;
                case 3:
                    return Filename3;
                case 4:
                    return Filename4;
                case 5:
                    return Filename5;
                default:
                    return string.Empty;
            }
        }
    }
}
