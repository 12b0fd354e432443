using System;
using System.IO;
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Extensions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace ElysiumSkies.Tests
{
    /// <summary>
    /// Loads one built asset of each kind from the Content folder beside the tests, through a real
    /// ContentManager on a graphics device. Needs a display (Xvfb) and ALSOFT_DRIVERS=null set in
    /// the environment of the test process.
    /// </summary>
    [Collection("Globals")]
    public class ContentTests
    {
        [Fact]
        public void LoadsOneAssetOfEachKind()
        {
            Android.Media.VideoContent.Register();
            using (var game = new Game())
            {
                var graphics = new GraphicsDeviceManager(game);
                ((IGraphicsDeviceManager)graphics).CreateDevice();
                var content = new ContentManager(game.Services, "Content");

                // The UI icon atlas must hold its last 128-pixel cell, at (768, 1024).
                var icons = content.Load<Texture2D>("gfx/ui/UI_Icons");
                Assert.True(icons.Width >= 896 && icons.Height >= 1152);

                // FixBitmapFont reads the font's pixels, so its texture must be readable as Color.
                var font = content.Load<SpriteFont>("KenneyThickGradient").FixBitmapFont(game.GraphicsDevice);
                Assert.True(font.MeasureString("©2019 Sköll Púca ↓").X > 0);

                var audio = new AudioManager(content);
                audio.LoadSoundEffect("Miss", "sfx/Miss");
                audio.LoadSong("Battle", "sfx/Music/Battle");
                Assert.True(audio.SoundEffects["Miss"].Duration > TimeSpan.Zero);
                Assert.NotNull(audio.Songs["Battle"]);

                Assert.Equal(2, content.Load<Effect>("fx/Grayscale").CurrentTechnique.Passes.Count);
                var light = content.Load<Effect>("fx/light");
                Assert.NotNull(light.Parameters["LightMask"]);
                Assert.NotNull(light.Parameters["Opacity"]);
                Assert.NotNull(content.Load<Effect>("fx/shadow").CurrentTechnique.Passes[0]);
                Assert.NotNull(content.Load<Effect>("fx/mapMask").Parameters["MaskTexture"]);

                // VideoPlayerEx opens the video's file from the content folder by this name.
                var video = content.Load<Video>("vid/Logo");
                Assert.Equal("vid/Logo.mp4", video.FileName);
                Assert.True(video.Duration > TimeSpan.Zero);
                Assert.True(File.Exists(Path.Combine(AppContext.BaseDirectory, "Content", video.FileName)));
            }
        }

        [Fact]
        public void ASongThatEndedPlaysAgainAndAQueueStartsWithItsLastSong()
        {
            using (var game = new Game())
            {
                var audio = new AudioManager(new ContentManager(game.Services, "Content"));
                try
                {
                    audio.LoadSong("LevelUp", "sfx/Music/LevelUp");
                    audio.LoadSong("Battle", "sfx/Music/Battle");
                    audio.LoadSong("InnTheme", "sfx/Music/InnTheme");

                    // What the player does when a song reaches its end: a repeating song stays
                    // current, another can be asked for again.
                    var songEnds = typeof(MediaPlayer).GetMethod("OnSongFinishedPlaying", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
                    audio.PlaySong("Battle");
                    songEnds.Invoke(null, new object[] { null, EventArgs.Empty });
                    Assert.Same(audio.Songs["Battle"], audio.CurrentSong);
                    audio.PlaySong("LevelUp", false);
                    songEnds.Invoke(null, new object[] { null, EventArgs.Empty });
                    Assert.False(audio.IsSongPlaying);
                    audio.PlaySong("LevelUp", false);
                    Assert.Equal(MediaState.Playing, MediaPlayer.State);

                    // Queued songs play last-queued-first, starting while another song plays.
                    audio.QueueSong("Battle");
                    audio.QueueSong("InnTheme");
                    audio.PlayQueue();
                    Assert.Same(audio.Songs["InnTheme"], audio.CurrentSong);
                }
                finally
                {
                    typeof(MediaPlayer).GetField(nameof(MediaPlayer.MediaStateChanged), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
                    MediaPlayer.Stop();
                }
            }
        }
    }
}
