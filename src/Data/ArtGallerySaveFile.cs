/*
 * Stores the gallery unlock dictionary in the file named by Filename, one "key:1" or "key:0" line
 * per entry.
 */
using System.Text;
using ElysiumSkies.Common.IO;

namespace ElysiumSkies.Common.Data
{
    public static class ArtGallerySaveFile
    {
        public static string Filename;
        
        static ArtGallerySaveFile()
        {
            Filename = "ArtGallery.sav";
        }

        public static void Load()
        {
            // Writing the defaults first when no file exists means the read below always finds a
            // file.
            if (!File.Exists(Filename))
            {
                Save();
            }

            ArtGalleryPieces.Load(File.ReadAllLines(Filename));
        }

        public static void Save()
        {
            var unlocked = new StringBuilder();
            foreach (var piece in ArtGalleryPieces.Unlocked)
            {
                var value = (piece.Value ? "1" : "0");
                unlocked.AppendLine(piece.Key + ":" + value);
            }

            File.WriteAllText(Filename, unlocked.ToString());
        }

        public static void Delete()
        {
            File.Delete(Filename);
        }
    }
}
