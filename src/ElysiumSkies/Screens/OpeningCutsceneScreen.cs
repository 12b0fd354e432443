/*
 * Plays the opening video once and then moves to the chapter screen, either when the video reaches
 * its end or after a two-step skip. The first tap or click only arms the skip and shows "Skip?";
 * the next one leaves.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Video;

namespace ElysiumSkies.Screens
{
    public class OpeningCutsceneScreen : Common.Screens.Screen
    {
        public override string Name { get { return ScreenNames.OpeningCutscene; } }

        SpriteFont _font { get { return Database.Fonts[FontNames.LuminariSmall]; } }

        /// <summary>
        /// This flag is set by the first tap or click and never cleared on this screen; it turns on
        /// the "Skip?" text and makes the next input skip.
        /// </summary>
        bool _confirmSkip;
        Video _video;

        public override void OnOpen()
        {
            VideoPlayerEx.IsLooping = false;
            _video = Database.Videos[VideoNames.Opening];
            VideoPlayerEx.Play(_video);
        }

        public override void Update(GameTime gameTime)
        {
            // Play is called again whenever the player reports it is not playing, before Update
            // and the end check run.
            if (!VideoPlayerEx.IsPlaying)
            {
                VideoPlayerEx.Play(_video);
            }
            VideoPlayerEx.Update(gameTime);

            // Returns after this call, so skip input is not checked again in the same frame.
            if (VideoPlayerEx.AtEnd)
            {
                GotoChapterScreen();
                return;
            }

            // Because of the else-if, the touch release that arms the skip cannot also trigger it
            // in the same frame.
            if (_confirmSkip && Input.Touch.IsReleased())
            {
                GotoChapterScreen();
            }
            else if (Input.Touch.IsReleased())
            {
                _confirmSkip = true;
            }

            // The mouse check comes before arming, so the press that sets _confirmSkip is not also
            // treated as a confirmation.
            if (_confirmSkip && Input.Mouse.IsPressed())
            {
                GotoChapterScreen();
                return;
            }
            if (Input.Mouse.IsPressed())
            {
                _confirmSkip = true;
            }
        }

        void GotoChapterScreen()
        {
            // The video is stopped before the screen change.
            VideoPlayerEx.Stop();
            ScreenManager.ChangeScreen(ScreenNames.Chapter);
        }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.SetRenderTarget(RenderTarget);
            GraphicsDevice.Clear(Color.Black);

            SpriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);

            VideoPlayerEx.Draw(gameTime, SpriteBatch, Vector2.Zero);

            if (_confirmSkip)
            {
                SpriteBatch.DrawStringCentered(_font, "Skip?", new Vector2(0, Globals.VirtualHeight - 96), Color.Yellow);
            }

            SpriteBatch.End();
            Flush(gameTime);
        }
    }
}
