/*
 * Persists user settings as a text file of Key:Value lines. Load first writes the file from the
 * current in-memory settings if it does not exist. It then reads each line and applies the value
 * for whichever known key the line starts with; lines matching no key are ignored. Save writes the
 * audio volumes, gore flag, virtual-control size and position, and NPC-movement flag in that same
 * format.
 */
using ElysiumSkies.Common.IO;
using ElysiumSkies.Common.UI;
using System;
using System.Text;

namespace ElysiumSkies.Common.Data
{
    public class SettingsSaveFile
    {
        public static string Filename = "Settings.sav";

        public static void Load()
        {
            // On first run this saves the current settings, so the read that follows applies those
            // same values again.
            if (!File.Exists(Filename))
                Save();

            var results = File.ReadAllLines(Filename);

            foreach (var line in results)
            {
                // Splitting on ':' means parts[1] is only the text between the first and second
                // colon. A key with no colon makes parts[1] throw.
                var parts = line.Split(':');

                if (line.StartsWith("BGM"))
                {
                    // Convert.ToSingle parses with the current culture, the same culture string
                    // interpolation used to format the number in Save.
                    var data = Convert.ToSingle(parts[1]);
                    Database.AudioManager.BGMVolume = data;
                }

                if (line.StartsWith("SFX"))
                {
                    var data = Convert.ToSingle(parts[1]);
                    Database.AudioManager.SFXVolume = data;
                }

                if (line.StartsWith("Gore"))
                {
                    // Accepts the True or False text that bool formatting produces in Save; any
                    // other text throws FormatException.
                    var data = Convert.ToBoolean(parts[1]);
                    Globals.Gore = data;
                }

                if (line.StartsWith("ControlSize"))
                {
                    var data = parts[1];

                    // Names other than Normal, Small and Large leave the current size unchanged.
                    if (data == "Normal")
                        Globals.VirtualControlSize = VirtualControlSize.Normal;

                    if (data == "Small")
                        Globals.VirtualControlSize = VirtualControlSize.Small;

                    if (data == "Large")
                        Globals.VirtualControlSize = VirtualControlSize.Large;
                }

                if (line.StartsWith("ControlPosition"))
                {
                    var data = parts[1];

                    // Names other than Center, Left and Right leave the current position
                    // unchanged.
                    if (data == "Center")
                        Globals.VirtualControlPosition = VirtualControlPosition.Center;

                    if (data == "Left")
                        Globals.VirtualControlPosition = VirtualControlPosition.Left;

                    if (data == "Right")
                        Globals.VirtualControlPosition = VirtualControlPosition.Right;
                }

                if (line.StartsWith("ClassicNPCMovement"))
                {
                    var data = Convert.ToBoolean(parts[1]);
                    Globals.ClassicNPCMovement = data;
                }
            }
        }

        public static void Save()
        {
            var contents = new StringBuilder();
            contents.AppendLine($"BGM:{Database.AudioManager.BGMVolume}");
            contents.AppendLine($"SFX:{Database.AudioManager.SFXVolume}");
            contents.AppendLine($"Gore:{Globals.Gore}");
            // ToString writes the enum member name, which is the text Load compares against.
            contents.AppendLine($"ControlSize:{Globals.VirtualControlSize.ToString()}");
            contents.AppendLine($"ControlPosition:{Globals.VirtualControlPosition.ToString()}");
            contents.AppendLine($"ClassicNPCMovement:{Globals.ClassicNPCMovement}");

            File.WriteAllText(Filename, contents.ToString());
        }
    }
}
