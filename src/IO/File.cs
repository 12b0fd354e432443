/*
 * Reads, writes, checks and deletes save files in one folder built from AppStorageDir and
 * SavesDirectory, which defaults to "Saves". Every operation first calls CheckPermissions, which
 * only shows a message box when storage permission is missing and GameLoaded is true; it never
 * stops the operation. Reads and deletes swallow exceptions and fall back to empty results, while
 * WriteAllText rethrows. AppStorageDir must be set first, or Path.Combine throws, which reads turn
 * into empty results.
 */
using Android.Content;
using ElysiumSkies.Common.IO;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ElysiumSkies.Common.IO
{
	public static class File
	{
		public static bool GameLoaded { get; set; }

		public static string AppStorageDir { get; set; }

		public static string SavesDirectory { get; set; }

		public static Activity Activity { get; set; }

		static File()
		{
			SavesDirectory = "Saves";
		}

		/// <summary>
		/// Creates the saves directory if needed. Any error is passed on to the caller, so a
		/// failed write is not taken for a save.
		/// </summary>
		public static void WriteAllText(string filename, string contents)
		{
			CheckPermissions();
			try
			{
				string directory = Path.Combine(AppStorageDir, SavesDirectory);
				if (!Directory.Exists(directory))
				{
					Directory.CreateDirectory(directory);
				}
				System.IO.File.WriteAllText(Path.Combine(directory, filename), contents);
			}
			catch (Exception)
			{
				throw;
			}
		}

		public static string ReadAllText(string filename)
		{
			CheckPermissions();
			try
			{
				return System.IO.File.ReadAllText(Path.Combine(Path.Combine(AppStorageDir, SavesDirectory), filename));
			}
			catch (Exception)
			{
			}
			// Reached whenever the read throws, such as for a missing file, so callers cannot tell
			// a missing file from an empty one.
			return string.Empty;
		}

		public static List<string> ReadAllLines(string filename)
		{
			CheckPermissions();
			try
			{
				return System.IO.File.ReadAllLines(Path.Combine(Path.Combine(AppStorageDir, SavesDirectory), filename)).ToList();
			}
			catch (Exception)
			{
			}
			// A failed read gives an empty list, the same as an empty file.
			return new List<string>();
		}

		public static bool Exists(string filename)
		{
			CheckPermissions();
			// This call is outside any try, so a failure in Path.Combine or the permission check
			// reaches the caller, while System.IO.File.Exists itself returns false rather than
			// throwing on a bad path.
			return System.IO.File.Exists(Path.Combine(Path.Combine(AppStorageDir, SavesDirectory), filename));
		}

		public static void Delete(string filename)
		{
			CheckPermissions();
			try
			{
				string path = Path.Combine(Path.Combine(AppStorageDir, SavesDirectory), filename);
				// Attributes such as read-only are cleared first so that Delete does not fail on
				// them; a missing file makes SetAttributes throw, and that error is ignored.
				System.IO.File.SetAttributes(path, FileAttributes.Normal);
				System.IO.File.Delete(path);
			}
			catch (Exception)
			{
			}
		}

		public static void CheckPermissions()
		{
			// Only warns; before the game is loaded, nothing is shown.
			if (!ElysiumSkies.Activity.HasStoragePermission() && GameLoaded)
			{
				MessageBox.Show("Elysium Skies", "Unable to access storage\r\nwithout permissions.", new string[1]
				{
					"OK"
				});
			}
		}
	}
}
