// Stand-in for the Android platform (Android.Content.Res, Android.Util, Java.IO): only the members
// the app calls. Not Android.
using System;
using System.IO;

namespace Android.Util
{
    /// <summary>
    /// The display's size in pixels; here the display is the game window, whose size the launcher
    /// sets.
    /// </summary>
    public class DisplayMetrics
    {
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        public static Resources System { get; } = new Resources();

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics { WidthPixels = 720, HeightPixels = 1280 };
    }

    /// <summary>
    /// The app's packaged assets are the files of the content folder beside the program.
    /// </summary>
    public class AssetManager
    {
        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Content");

        public AssetFileDescriptor OpenFd(string fileName)
        {
            var path = Path.Combine(Root, fileName);
            var length = new FileInfo(path).Length;
            return new AssetFileDescriptor(new Java.IO.FileDescriptor(path), 0, length);
        }
    }

    public class AssetFileDescriptor
    {
        public Java.IO.FileDescriptor FileDescriptor { get; }
        public long StartOffset { get; }
        public long Length { get; }

        public AssetFileDescriptor(Java.IO.FileDescriptor fileDescriptor, long startOffset, long length)
        {
            FileDescriptor = fileDescriptor;
            StartOffset = startOffset;
            Length = length;
        }

        /// <summary>
        /// Holds no open handle here: the data source opens the file by its path.
        /// </summary>
        public void Close()
        {
        }
    }
}

namespace Java.IO
{
    public class File
    {
        public string AbsolutePath { get; }

        public File(string path)
        {
            AbsolutePath = System.IO.Path.GetFullPath(path);
        }
    }

    public class FileDescriptor
    {
        public string Path { get; }

        public FileDescriptor(string path)
        {
            Path = path;
        }
    }
}
