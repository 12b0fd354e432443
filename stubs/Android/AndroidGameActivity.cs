// Stand-in for MonoGame's Android host (MonoGame.Framework.Android): the activity a game runs in,
// and Game.Activity, which only that platform has. Not MonoGame's code.
namespace Microsoft.Xna.Framework
{
    public class AndroidGameActivity : Android.App.Activity
    {
        public static AndroidGameActivity Current { get; private set; }

        public AndroidGameActivity()
        {
            Current = this;
        }
    }

    public static class GameActivityExtensions
    {
        extension(Game)
        {
            /// <summary>The activity the game runs in.</summary>
            public static AndroidGameActivity Activity => AndroidGameActivity.Current;
        }
    }
}
