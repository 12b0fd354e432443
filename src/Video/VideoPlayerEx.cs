/*
 * Plays video files from the app's assets in a native Android view over the game. It keeps a
 * single static MediaPlayer and status flags that the game polls, so only one video plays at a
 * time. Play shows the view, replaces any earlier player, opens the asset and starts playback.
 * Update, called each frame, sets AtEnd when the position reaches the duration, or restarts the
 * same video when looping. Stop hides the view and releases the player. The Draw overloads only
 * position the native view, since the video never goes through the sprite batch.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Media;
using Android.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Common.Video
{
    public class VideoPlayerEx
    {
        public static Microsoft.Xna.Framework.Media.Video CurrentVideo { get; set; }
        public static MediaPlayer Player { get; set; }
        /// <summary>
        /// System display metrics in physical pixels. Draw uses them with a position to give the
        /// view the full screen size.
        /// </summary>
        public static DisplayMetrics Metrics { get { return Resources.System.DisplayMetrics; } }
        public static Action OnTouch { get; set; }
        public static double TouchElapsed { get; set; }
        public static bool IsTouching { get; set; }
        public static bool IsPlaying { get; set; }
        public static bool AtEnd { get; set; }
        public static bool IsLooping { get; set; }
        public static ContentManager Content { get; set; }

        public static TimeSpan PlayPosition
        {
            // Player.CurrentPosition is in milliseconds. This getter throws when no player exists,
            // for example after Stop has set it to null.
            get { return TimeSpan.FromMilliseconds(Player.CurrentPosition); }
        }

        public static void Play(Microsoft.Xna.Framework.Media.Video video)
        {
            CurrentVideo = video;

            AtEnd = false;

            // The view is shown, made opaque and given focus before the player attaches to its
            // surface.
            ElysiumSkies.Activity.VideoView.Visibility = Android.Views.ViewStates.Visible;
            ElysiumSkies.Activity.VideoView.Alpha = 1.0f;
            ElysiumSkies.Activity.VideoView.RequestFocus();

            // The old player is reset and released before a new one replaces it.
            if (Player != null)
            {
                Player.Reset();
                Player.Release();
            }

            Player = new MediaPlayer();

            // OpenFd needs the asset stored uncompressed in the package; the start offset and
            // length locate the video inside it.
            var afd = Game.Activity.Assets.OpenFd(video.FileName);
            Player.SetSurface(ElysiumSkies.Activity.VideoView.Holder.Surface);
            Player.SetDataSource(afd.FileDescriptor, afd.StartOffset, afd.Length);
            afd.Close();
            // Prepare is synchronous, so Play blocks the calling thread until the media is ready,
            // then starts playback.
            Player.Prepare();
            Player.Start();

            IsPlaying = true;
            IsTouching = false;
            TouchElapsed = 0.0;
        }

        public static void Play(Microsoft.Xna.Framework.Media.Video video, int width, int height)
        {
            CurrentVideo = video;

            AtEnd = false;

            ElysiumSkies.Activity.VideoView.Visibility = Android.Views.ViewStates.Visible;
            ElysiumSkies.Activity.VideoView.Alpha = 1.0f;
            ElysiumSkies.Activity.VideoView.RequestFocus();

            if (Player != null)
            {
                Player.Reset();
                Player.Release();
            }

            Player = new MediaPlayer();

            var afd = Game.Activity.Assets.OpenFd(video.FileName);

            // Width and height go into the view's layout parameters, in pixels, before the surface
            // is attached.
            var layoutParams = ElysiumSkies.Activity.VideoView.LayoutParameters;
            layoutParams.Width = width;
            layoutParams.Height = height;
            ElysiumSkies.Activity.VideoView.LayoutParameters = layoutParams;
            Player.SetSurface(ElysiumSkies.Activity.VideoView.Holder.Surface);
            Player.SetDataSource(afd.FileDescriptor, afd.StartOffset, afd.Length);
            afd.Close();
            Player.Prepare();
            Player.Start();

            IsPlaying = true;
            IsTouching = false;
            TouchElapsed = 0.0;
        }

        public static void Stop()
        {
            IsPlaying = false;
            AtEnd = true;
            ElysiumSkies.Activity.VideoView.Visibility = Android.Views.ViewStates.Gone;
            ElysiumSkies.Activity.VideoView.Alpha = 0.0f;
            if (Player == null)
                return;

            // Released and dropped, so Update no longer asks a stopped player for its position.
            Player.Stop();
            Player.Reset();
            Player.Release();
            Player = null;
        }

        public static void Update(GameTime gameTime)
        {
            // The flag is cleared below on every Update, so TouchElapsed grows only when
            // IsTouching has been set again since the previous frame.
            if (IsTouching)
                TouchElapsed += gameTime.ElapsedGameTime.TotalMilliseconds;

            IsTouching = false;

            if (Player == null)
                return;

            // Reaching Duration without looping marks the end but leaves the player allocated;
            // Stop releases it.
            if (Player.CurrentPosition >= Player.Duration && IsLooping == false)
            {
                IsPlaying = false;
                AtEnd = true;
            }
            else if (Player.CurrentPosition >= Player.Duration && IsLooping == true)
            {
                // Looping replays through Play, which releases this player and creates a new one
                // for the same video.
                Play(CurrentVideo);
            }


        }

        public static void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {

		}

        public static void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 position)
        {
            // The view is placed at position with the full display size. At position 100,50 on a
            // 1920 by 1080 display, the layout runs from 100,50 to 2020,1130.
            Resize(new Rectangle((int)position.X, (int)position.Y, Metrics.WidthPixels, Metrics.HeightPixels));
        }

        public static void Draw(GameTime gameTime, SpriteBatch spriteBatch, Rectangle destRect)
        {
            Resize(destRect);
        }

        public static void Resize(Rectangle size)
        {
            // Layout takes left, top, right and bottom edges, so the rectangle's Right and Bottom
            // are passed rather than its width and height.
            ElysiumSkies.Activity.VideoView.Layout(
                size.X,
                size.Y,
                size.Right,
                size.Bottom);
        }
    }

}
