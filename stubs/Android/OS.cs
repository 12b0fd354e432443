// Stand-in for the Android platform (Android.OS): only the members the app calls. Not Android.
using System;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Lollipop = 21,
        M = 23,
        N = 24,
        O = 26
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The API level of the device; the stand-in device reports Android 8.</summary>
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.O;
        }
    }

    public class VibrationEffect
    {
        public long Milliseconds { get; }
        public int Amplitude { get; }

        private VibrationEffect(long milliseconds, int amplitude)
        {
            Milliseconds = milliseconds;
            Amplitude = amplitude;
        }

        public static VibrationEffect CreateOneShot(long milliseconds, int amplitude)
        {
            return new VibrationEffect(milliseconds, amplitude);
        }
    }

    /// <summary>
    /// There is no motor here: the vibrator keeps the last effect and when it was started.
    /// </summary>
    public class Vibrator
    {
        public VibrationEffect LastEffect { get; private set; }
        public DateTime StartedAt { get; private set; }

        public void Vibrate(VibrationEffect effect)
        {
            LastEffect = effect;
            StartedAt = DateTime.Now;
        }
    }
}

namespace Android.OS
{
    /// <summary>The state an activity was saved in; the stand-in system never saves one.</summary>
    public class Bundle
    {
    }
}
