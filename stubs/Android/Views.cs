// Stand-in for the Android platform (Android.Views, Android.Widget): only the members the app
// calls. Not Android. The view draws nothing; it keeps what is set on it.
namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public class Surface
    {
    }

    public class SurfaceHolder
    {
        public Surface Surface { get; } = new Surface();
    }

    public class ViewGroup
    {
        public class LayoutParams
        {
            public int Width { get; set; }
            public int Height { get; set; }
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class VideoView
    {
        public ViewStates Visibility { get; set; } = ViewStates.Gone;
        public float Alpha { get; set; }
        public bool HasFocus { get; private set; }
        public SurfaceHolder Holder { get; } = new SurfaceHolder();
        public ViewGroup.LayoutParams LayoutParameters { get; set; } = new ViewGroup.LayoutParams();
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }

        public bool RequestFocus()
        {
            HasFocus = true;
            return true;
        }

        public void Layout(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }
}
