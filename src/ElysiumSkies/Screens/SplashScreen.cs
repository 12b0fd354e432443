/*
 * Shows the opening logo and then hands over to the title screen, choosing one of two paths on
 * Globals.LowAPIVersion: a logo video played through VideoPlayerEx, or 25 preloaded textures shown
 * as a frame animation. OnOpen must run before Update and Draw, because it reads the graphics
 * device and content manager from Parameters and fills the frame list. Update counts milliseconds
 * in _delta to decide when the title music starts and when to change screens. A left-mouse release
 * anywhere on screen skips straight to the title, starting the music first if it is not already
 * playing.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Input;
using ElysiumSkies.Common.Screens;
using ElysiumSkies.Common.UI;
using ElysiumSkies.Common.Video;

namespace ElysiumSkies.Screens
{
	public class SplashScreen : Screen
	{
		public override string Name => ScreenNames.Splash;

		/// <summary>
		/// Set to 1 once the video passes its end point, but never read by Draw here.
		/// </summary>
		private float _opacity;
		/// <summary>
		/// Milliseconds counted toward the screen change; the video path keeps resetting it, so it
		/// only builds up once the video is finished.
		/// </summary>
		private double _delta;
		private Video _video;
		private bool _isComplete;
		private GraphicsDevice _graphicsDevice;
		private ContentManager _content;

		private Texture2D _logoTexture => Database.Textures[TextureNames.LogoVideoLastFrame];
		/// <summary>
		/// Filled only on the low-API path, with frames Logo000 to Logo024 (D3 pads the index to
		/// three digits).
		/// </summary>
		private List<Texture2D> _loadAnimation = new List<Texture2D>();
		private int _frameIndex;
		private double _animationDelta;

		public override void OnOpen()
		{
			SettingsSaveFile.Load();
			_opacity = 0f;
			// Parameters must hold the GraphicsDevice at index 0 and the ContentManager at index
			// 1, or these casts throw.
			_graphicsDevice = (GraphicsDevice)this.Parameters[0];
			_content = (ContentManager)this.Parameters[1];

			if (!Globals.LowAPIVersion)
			{
				VideoPlayerEx.IsLooping = false;
				_video = Database.Videos[VideoNames.Logo];
					VideoPlayerEx.Play(_video);
			}
			else
			{
				_frameIndex = 0;
				_animationDelta = 0.0;

				for (var i = 0; i < 25; i++)
				{
					_loadAnimation.Add(_content.Load<Texture2D>($@"gfx/Animations/Logo/Logo{i:D3}"));
				}
			}
		}

		public override void Update(GameTime gameTime)
		{
			if (!Globals.LowAPIVersion)
			{
				// Between 2000 and 4003 ms of playback the music starts and the countdown is held
				// at zero, so the screen cannot change while the logo plays.
				if (VideoPlayerEx.PlayPosition >= TimeSpan.FromMilliseconds(2000) && VideoPlayerEx.PlayPosition < TimeSpan.FromMilliseconds(4003) && VideoPlayerEx.IsPlaying)
				{
					//Wait to play audio until around this point

					if (!Database.AudioManager.IsSongPlaying)
					{
						Database.AudioManager.PlaySong(SongNames.Music.TitleScreen, true);
					}

					_delta = 0.0;
				}
				else if (VideoPlayerEx.PlayPosition >= TimeSpan.FromMilliseconds(4003) || !VideoPlayerEx.IsPlaying)
				{
					if (!Database.AudioManager.IsSongPlaying)
					{
						Database.AudioManager.PlaySong(SongNames.Music.TitleScreen, true);

					}
					_opacity = 1f;
				}
				else if (VideoPlayerEx.IsPlaying)
				{
					_delta = 0.0;
				}

				_delta += gameTime.ElapsedGameTime.TotalMilliseconds;

				if (_delta >= 900)
				{
					ScreenManager.ChangeScreen(ScreenNames.Title);
					VideoPlayerEx.Stop();
				}
			}
			else
			{
				_animationDelta += gameTime.ElapsedGameTime.TotalMilliseconds;
				_delta += gameTime.ElapsedGameTime.TotalMilliseconds;

				// One frame every 125 ms. The 25 frames would take 3125 ms, but the 2900 ms switch
				// below comes first, so the last frame reached is index 23 (2875 ms).
				if (_animationDelta >= 125)
				{
					_frameIndex++;
					_animationDelta = 0;

					if (_frameIndex > 24)
					{
						_frameIndex = 0;
					}
				}

				// Music starts 900 ms into the animation, on the first update where this holds.
				if (_delta >= 900)
				{
					if (!Database.AudioManager.IsSongPlaying)
					{
						Database.AudioManager.PlaySong(SongNames.Music.TitleScreen, true);
					}
				}

				if (_delta >= 2900)
				{
					ScreenManager.ChangeScreen(ScreenNames.Title);
					VideoPlayerEx.Stop();
				}
			}

			if (Input.Mouse.IsReleased(MouseButtons.Left, new Rectangle(0, 0, Globals.ResolutionWidth, Globals.ResolutionHeight)))
			{
				if (!Database.AudioManager.IsSongPlaying)
				{
					Database.AudioManager.PlaySong(SongNames.Music.TitleScreen, true);
				}
		
				ScreenManager.ChangeScreen(ScreenNames.Title);
				VideoPlayerEx.Stop();
				
			}

			// Runs on every update, including the frame where the screen was just changed.
			VideoPlayerEx.Update(gameTime);
		}

		public override void Draw(GameTime gameTime)
		{
			var drawScaleWidth = Metrics.WidthPixels;
			var drawScaleHeight = Metrics.WidthPixels;

			// Renders into this screen's RenderTarget; Flush then passes the result on.
			GraphicsDevice.SetRenderTarget(RenderTarget);
			GraphicsDevice.Clear(Color.Black);

			SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

			if (!Globals.LowAPIVersion)
			{
				VideoPlayerEx.Draw(gameTime, this.SpriteBatch, new Rectangle(0, 0, drawScaleWidth, drawScaleHeight));
			}
			else
			{
				// The low-API frame is drawn as a square whose sides are VirtualWidth.
				SpriteBatch.Draw(_loadAnimation[_frameIndex], new Rectangle(0, 0, Globals.VirtualWidth, Globals.VirtualWidth), Color.White);
			}

			SpriteBatch.End();

			Flush(gameTime);
		}
	}
}
