// Stand-in for the Android platform (Android.Media): only the members the app calls. Not Android.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Android.Media
{
    /// <summary>
    /// Plays by the clock: the position grows from Start until Stop or Reset. Nothing is decoded;
    /// the duration is read from the MP4 movie header of the data source.
    /// </summary>
    public class MediaPlayer
    {
        private readonly Stopwatch _clock = new Stopwatch();

        public int Duration { get; private set; }

        public int CurrentPosition => (int)System.Math.Min(_clock.ElapsedMilliseconds, Duration);

        public bool IsPlaying => _clock.IsRunning;

        public Android.Views.Surface Surface { get; private set; }

        public void SetSurface(Android.Views.Surface surface)
        {
            Surface = surface;
        }

        public void SetDataSource(Java.IO.FileDescriptor fd, long offset, long length)
        {
            var data = new byte[length];
            using (var stream = File.OpenRead(fd.Path))
            {
                stream.Seek(offset, SeekOrigin.Begin);
                stream.ReadExactly(data, 0, (int)length);
            }
            Duration = ReadDuration(data);
        }

        public void Prepare()
        {
        }

        public void Start()
        {
            _clock.Start();
        }

        public void Stop()
        {
            _clock.Stop();
        }

        public void Reset()
        {
            _clock.Reset();
            Duration = 0;
        }

        public void Release()
        {
            Reset();
        }

        /// <summary>
        /// The 'mvhd' box holds a time scale (units per second) and the duration in those units.
        /// </summary>
        private static int ReadDuration(byte[] data)
        {
            var at = IndexOf(data, Encoding.ASCII.GetBytes("mvhd"));
            if (at < 0)
            {
                return 0;
            }
            var version = data[at + 4];
            long timeScale, duration;
            if (version == 1)
            {
                timeScale = ReadBigEndian(data, at + 24, 4);
                duration = ReadBigEndian(data, at + 28, 8);
            }
            else
            {
                timeScale = ReadBigEndian(data, at + 16, 4);
                duration = ReadBigEndian(data, at + 20, 4);
            }
            return timeScale == 0 ? 0 : (int)(duration * 1000 / timeScale);
        }

        private static long ReadBigEndian(byte[] data, int at, int count)
        {
            long value = 0;
            for (var i = 0; i < count; i++)
            {
                value = (value << 8) | data[at + i];
            }
            return value;
        }

        private static int IndexOf(byte[] data, byte[] pattern)
        {
            for (var i = 0; i + pattern.Length <= data.Length; i++)
            {
                var match = true;
                for (var j = 0; j < pattern.Length && match; j++)
                {
                    match = data[i + j] == pattern[j];
                }
                if (match)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
