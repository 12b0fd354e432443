using System;
using Android;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using ElysiumSkies.Common;
using Microsoft.Xna.Framework;

namespace ElysiumSkies
{
    /// <summary>
    /// The app's main activity: it sets up what the game needs from the device, then runs the
    /// game. When the game fails, the error report game runs in its place.
    /// </summary>
    public class Activity : AndroidGameActivity
    {
        public static VideoView VideoView { get; private set; }

        public static bool HasStoragePermission()
        {
            return Application.Context.CheckSelfPermission(Manifest.Permission.WriteExternalStorage) == Permission.Granted;
        }

        public void OnCreate(Bundle savedInstanceState)
        {
            Common.IO.File.AppStorageDir = FilesDir.AbsolutePath;
            Globals.LowAPIVersion = Build.VERSION.SdkInt < BuildVersionCodes.N;
            VideoView = new VideoView();

            try
            {
                using (var game = new ElysiumSkiesGame())
                {
                    game.Run();
                }
            }
            catch (Exception exception)
            {
                using (var game = new ErrorReportGame(exception))
                {
                    game.Run();
                }
            }
        }
    }
}
