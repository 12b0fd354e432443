/*
 * Keeps five numbered save slots and an autosave in memory, each backed by its own file. Verify
 * creates an empty file for any missing slot, so that Load can then read all five. Verify does not
 * touch the autosave file, which Load also reads. Public methods take 1-based slot numbers and map
 * slot n to list index n minus one.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.IO;
using System.Collections.Generic;

namespace ElysiumSkies.Data
{
    public static class SaveFiles
    {
        /// <summary>
        /// Load fills this in slot order, so index 0 holds slot 1.
        /// </summary>
        public static List<SaveFile> Saves { get; set; }

        /// <summary>
        /// Built by Load with slot number -1.
        /// </summary>
        public static SaveFile Autosave { get; set; }

        /// <summary>
        /// Gives a non-null empty list before the first Load. Indexing it before Load throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        static SaveFiles()
        {
            Saves = new List<SaveFile>();
        }

        public static void Verify()
        {
            // Writing empty text creates the file, and an existing file is left unchanged.
            if (!File.Exists(SaveFile.Filename1))
                File.WriteAllText(SaveFile.Filename1, string.Empty);
            if (!File.Exists(SaveFile.Filename2))
                File.WriteAllText(SaveFile.Filename2, string.Empty);
            if (!File.Exists(SaveFile.Filename3))
                File.WriteAllText(SaveFile.Filename3, string.Empty);
            if (!File.Exists(SaveFile.Filename4))
                File.WriteAllText(SaveFile.Filename4, string.Empty);
            if (!File.Exists(SaveFile.Filename5))
                File.WriteAllText(SaveFile.Filename5, string.Empty);
        }

        public static void Load()
        {
            // Clearing first means a repeated Load replaces the five entries instead of adding
            // more.
            Saves.Clear();
            Saves.Add(new SaveFile(1, File.ReadAllLines(SaveFile.Filename1)));
            Saves.Add(new SaveFile(2, File.ReadAllLines(SaveFile.Filename2)));
            Saves.Add(new SaveFile(3, File.ReadAllLines(SaveFile.Filename3)));
            Saves.Add(new SaveFile(4, File.ReadAllLines(SaveFile.Filename4)));
            Saves.Add(new SaveFile(5, File.ReadAllLines(SaveFile.Filename5)));
            Autosave = new SaveFile(-1, File.ReadAllLines(SaveFile.AutosaveFilename));
        }

        /// <summary>
        /// Slot 3 reads Saves[2]. A slot counts as empty when its PlayerName is null or empty.
        /// Slots outside 1 to 5 throw.
        /// </summary>
        public static bool IsEmpty(int slot)
        {
            return string.IsNullOrEmpty(Saves[slot - 1].PlayerName);
        }

        public static void Save(int slot)
        {
            // Writes the in-memory entry for the slot to the file name that SaveFile.GetFilename
            // gives for it.
            Saves[slot - 1].Save(SaveFile.GetFilename(slot));
        }

        /// <summary>
        /// Removes the five slot files but not the autosave file, and leaves Saves as it is. Verify
        /// must run again before the next Load.
        /// </summary>
        public static void DeleteAll()
        {
            File.Delete(SaveFile.Filename1);
            File.Delete(SaveFile.Filename2);
            File.Delete(SaveFile.Filename3);
            File.Delete(SaveFile.Filename4);
            File.Delete(SaveFile.Filename5);
        }
        
        /// <summary>
        /// Any slot number other than 1 to 5 matches no case and does nothing. The in-memory entry
        /// stays as it was.
        /// </summary>
        public static void Delete(int slot)
        {
            switch(slot)
            {
                case 1:
                    File.Delete(SaveFile.Filename1);
                    break;
                case 2:
                    File.Delete(SaveFile.Filename2);
                    break;
                case 3:
                    File.Delete(SaveFile.Filename3);
                    break;
                case 4:
                    File.Delete(SaveFile.Filename4);
                    break;
                case 5:
                    File.Delete(SaveFile.Filename5);
                    break;
            }
        }
    }
}
