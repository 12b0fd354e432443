// Stand-in for the Android platform (Android.Content): only the members the app calls. Not Android.
using System;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000
    }

    /// <summary>
    /// A request to the system to open something; the stand-in system only knows mailto: URIs.
    /// </summary>
    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";

        public string Action { get; }
        public Android.Net.Uri Data { get; }
        public ActivityFlags Flags { get; private set; }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }
    }

    public class Context
    {
        public const string VibratorService = "vibrator";

        private readonly Android.OS.Vibrator _vibrator = new Android.OS.Vibrator();

        /// <summary>
        /// There is no mail app here: the URI that would be handed to it goes to standard output.
        /// </summary>
        public void StartActivity(Intent intent)
        {
            if (intent.Action == Intent.ActionView && intent.Data.Scheme == "mailto")
            {
                Console.WriteLine(intent.Data.ToString());
                return;
            }
            throw new ActivityNotFoundException(intent.Data.ToString());
        }

        /// <summary>
        /// The app's private files, in a folder of the user's home (the launcher may move it).
        /// </summary>
        public static string FilesPath { get; set; } = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ElysiumSkies");

        public Java.IO.File FilesDir => new Java.IO.File(FilesPath);

        /// <summary>
        /// The stand-in device has granted the app every permission its manifest asks for.
        /// </summary>
        public Android.Content.PM.Permission CheckSelfPermission(string permission)
        {
            return Android.Content.PM.Permission.Granted;
        }

        public object GetSystemService(string name)
        {
            return name == VibratorService ? _vibrator : null;
        }
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base("No activity found to handle " + message)
        {
        }
    }
}

namespace Android.Net
{
    public class Uri
    {
        private readonly string _text;

        private Uri(string text)
        {
            _text = text;
        }

        public string Scheme => _text.Contains(':') ? _text.Substring(0, _text.IndexOf(':')) : null;

        public static Uri Parse(string text)
        {
            return new Uri(text);
        }

        public override string ToString()
        {
            return _text;
        }
    }
}

namespace Android.App
{
    public class Application
    {
        public static Android.Content.Context Context { get; } = new Android.Content.Context();
    }

    public class Activity : Android.Content.Context
    {
        public Android.Content.Res.AssetManager Assets { get; } = new Android.Content.Res.AssetManager();
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}
