using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Sprites;
using ElysiumSkies.Common.Video;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;
using System.Threading;

namespace ElysiumSkies.Common.Screens.Title
{
    public class LoadingScreen : Screen
    {
        private List<Texture2D> _loadAnimation = new List<Texture2D>();

        public override string Name => ElysiumSkies.Screens.ScreenNames.LoadingScreen;

        private Thread _loadingThread;
        private GraphicsDevice _graphicsDevice;
        private ContentManager _content;
        private SpriteFont _font;
        private SpriteFont _smallFont;

        private Microsoft.Xna.Framework.Media.Video _video;
        private VideoPlayerEx _player;

        private int _frameCount;
        private double _delta;

        public override void OnOpen()
        {
            Globals.LoadTotal = 310;
            Globals.LoadCount = 0;
            Globals.ReadyToLoad = true;

            this._graphicsDevice = (GraphicsDevice)this.Parameters[0];
            this._content = (ContentManager)this.Parameters[1];

            this._font = this._content.Load<SpriteFont>("LuminariFont");
            this._smallFont = this._content.Load<SpriteFont>("UserInterfaceFontSmall");

            if (!Globals.LowAPIVersion)
            {
                VideoPlayerEx.Content = this._content;
                VideoPlayerEx.IsLooping = true;
                this._video = this._content.Load<Microsoft.Xna.Framework.Media.Video>("vid/Loading");
            }
            else
            {
                this._frameCount = 0;
                this._delta = 0;

                for (int i = 0; i < 25; i++)
                {
                    this._loadAnimation.Add(this._content.Load<Texture2D>($"gfx/Animations/Loading/Loading{i:D3}"));
                }
            }

            Globals.LoadMessage = "Loading load screen";
        }

        public override void Update(GameTime gameTime)
        {
            if (!Globals.LowAPIVersion)
            {
                if (!VideoPlayerEx.IsPlaying)
                {
                    VideoPlayerEx.Play(this._video, Globals.ResolutionWidth, Globals.ResolutionWidth);
                }
                VideoPlayerEx.Update(gameTime);
            }
            else
            {
                this._delta += gameTime.ElapsedGameTime.TotalMilliseconds;
                if (this._delta >= 125)
                {
                    this._frameCount++;
                    this._delta = 0;
                    if (this._frameCount > 24)
                    {
                        this._frameCount = 0;
                    }
                }
            }

            if (!Globals.IsLoading && Globals.LoadCount >= Globals.LoadTotal)
            {
                Database.LoadGradientFonts(this._graphicsDevice);

                if (!Globals.LowAPIVersion)
                {
                    VideoPlayerEx.Stop();
                }

                ElysiumSkies.Common.IO.File.GameLoaded = true;
                this.ScreenManager.ChangeScreen(ElysiumSkies.Screens.ScreenNames.Splash, new object[] { this._graphicsDevice, this._content });
            }
        }

        public override void Draw(GameTime gameTime)
        {
            int width = Globals.VirtualWidth;
            int height = Globals.VirtualWidth;

#if ANDROID || IOS
            width = Metrics.WidthPixels;
            height = Metrics.WidthPixels;
#endif

            this.GraphicsDevice.SetRenderTarget(this.RenderTarget);
            this.GraphicsDevice.Clear(Microsoft.Xna.Framework.Color.Black);

            this.SpriteBatch.Begin(
                sortMode: SpriteSortMode.Immediate,
                blendState: BlendState.NonPremultiplied,
                samplerState: null,
                depthStencilState: null,
                rasterizerState: null,
                effect: null);
            if (Globals.LowAPIVersion)
            {
                this.SpriteBatch.Draw(this._loadAnimation[this._frameCount], new Microsoft.Xna.Framework.Rectangle(0, 0, Globals.VirtualWidth, Globals.VirtualWidth), Microsoft.Xna.Framework.Color.White);
            }
            else
            {
                VideoPlayerEx.Draw(gameTime, this.SpriteBatch, new Microsoft.Xna.Framework.Rectangle(0, 0, width, height));
            }
            this.SpriteBatch.DrawStringCentered(this._font, "Loading", new Vector2(0, Globals.VirtualHeight * 0.75f), Microsoft.Xna.Framework.Color.White);
            this.SpriteBatch.DrawStringCentered(this._smallFont, Globals.LoadMessage, new Vector2(0, Globals.VirtualHeight * 0.85f), Microsoft.Xna.Framework.Color.White);
            this.SpriteBatch.DrawStringCentered(this._smallFont, $"{Globals.LoadCount} / {Globals.LoadTotal}", new Vector2(0, Globals.VirtualHeight * 0.9f), Microsoft.Xna.Framework.Color.White);
            this.SpriteBatch.End();

            this.Flush(gameTime);

            //Want to load stuff after drawing, so the loading bar reflects the correct info
            if (Globals.ReadyToLoad && !Globals.IsLoading)
            {
                this._loadingThread = new Thread(() =>
                {
                    Database.Initialize();
                    Database.LoadContent(this._graphicsDevice, this._content);
                })
                {
                    Priority = ThreadPriority.Highest
                };
                this._loadingThread.Start();
                Globals.ReadyToLoad = false;
                Globals.IsLoading = true;
            }
        }
    }
}
