using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Input;
using ElysiumSkies.Common.Lights;
using ElysiumSkies.Common.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElysiumSkies.Common.Screens
{
    public class ScreenManager
    {
        public Dictionary<string, Screen> LoadedScreens { get; set; }
        public Stack<Screen> ActiveScreens { get; set; }
        public GraphicsDevice GraphicsDevice { get; set; }
        public InputManager Input { get; set; }
        public SpriteBatch SpriteBatch { get; set; }
        public double AnimationElapsed { get; set; }

        public Screen ActiveScreen
        {
            get
            {
                if (this.ActiveScreens.Count == 0)
                {
                    return null;
                }
                return this.ActiveScreens.Peek();
            }
        }
        public Screen LastScreen { get; set; }

        public SpriteFont Font;

        public Action<GameTime> UpdateAnimation { get; set; }
        public Action<GameTime, SpriteBatch> DrawAnimation { get; set; }

        private int _saveIconFlashCount;

        private double _saveIconAnimationElapsed;
        private float _saveIconScaleStart = 0.5f;
        private float _saveIconScaleEnd = 1f;
        private float _saveIconScale = 0f;

        /// <summary>
        /// ScreenManager constructor
        /// </summary>
        /// <param name="graphicsDevice"></param>
        public ScreenManager(GraphicsDevice graphicsDevice)
        {
            this.LoadedScreens = new Dictionary<string, Screen>();
            this.ActiveScreens = new Stack<Screen>();

            this.Input = new InputManager();

            this.GraphicsDevice = graphicsDevice;
            this.SpriteBatch = new SpriteBatch(this.GraphicsDevice);
        }

        /// <summary>
        /// Update method
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            if (this.ActiveScreens.Count == 0)
            {
                return;
            }
#if ANDROID
            this.ActiveScreen.Input.Update(gameTime);
#endif
            this.ActiveScreen.Update(gameTime);

            if (this.UpdateAnimation != null)
            {
                this.UpdateAnimation(gameTime);
            }

            this.UpdateSavingIcon(gameTime);
        }

        /// <summary>
        /// Draw method
        /// </summary>
        /// <param name="gameTime"></param>
        public void Draw(GameTime gameTime)
        {
            //Draw the stack of screens in backwards order, so that they overlap and layer correctly
            foreach (Screen screen in this.ActiveScreens.Reverse())
            {
                screen.Draw(gameTime);
            }

            if (this.DrawAnimation != null)
            {
                this.DrawAnimation(gameTime, this.SpriteBatch);
            }

            this.DrawSavingIcon();
        }

        private void DrawDebug()
        {
            if (Database.Fonts == null || !Database.Fonts.ContainsKey(FontNames.UserInterfaceFontTiny))
            {
                return;
            }
            this.Font = Database.Fonts[FontNames.UserInterfaceFontTiny];

            Vector2 virtualResolution = new Vector2(Globals.ResolutionWidth, Globals.ResolutionHeight);
            Vector2 physicalResolution = new Vector2(ElysiumSkiesGame.Instance.Graphics.PreferredBackBufferWidth, ElysiumSkiesGame.Instance.Graphics.PreferredBackBufferHeight);

            this.SpriteBatch.Begin(
                    sortMode: SpriteSortMode.Deferred,
                    blendState: null,
                    samplerState: null,
                    depthStencilState: null,
                    rasterizerState: null,
                    effect: null);

            this.SpriteBatch.DrawString(
                this.Font,
                string.Format("{0} / {1}", virtualResolution.X, virtualResolution.Y),
                Vector2.Zero,
               Microsoft.Xna.Framework.Color.White);

            this.SpriteBatch.DrawString(
                this.Font,
                string.Format("{0} / {1}", physicalResolution.X, physicalResolution.Y),
                new Vector2(0, 64),
               Microsoft.Xna.Framework.Color.White);

            this.SpriteBatch.End();
        }

        /// <summary>
        /// Loads the screen with the specified key
        /// </summary>
        /// <param name="key"></param>
        public void LoadScreen<T>(string key) where T : Screen
        {
            Screen screen = (Screen)Activator.CreateInstance(typeof(T));
            screen.SpriteBatch = new SpriteBatch(this.GraphicsDevice);
            screen.Input = this.Input;
            screen.GraphicsDevice = this.GraphicsDevice;
            screen.ScreenManager = this;
            screen.RenderTarget = new RenderTarget2D(GraphicsDevice, screen.Width, screen.Height);
            screen.UserInterfaceRenderTarget = new RenderTarget2D(GraphicsDevice, screen.Width, screen.Height);
            screen.LightMap = new LightMap(this.GraphicsDevice);
            screen.ShadowMap = new ShadowMap(this.GraphicsDevice);

            this.LoadedScreens.Add(key, screen);
        }
        public void LoadScreen(Type screenType)
        {
            Screen screen = (Screen)Activator.CreateInstance(screenType);
            string key = Convert.ToString(screen.GetType().GetProperty("Name")?.GetValue(screen, null));
            screen.SpriteBatch = new SpriteBatch(this.GraphicsDevice);
            screen.Input = this.Input;
            screen.GraphicsDevice = this.GraphicsDevice;
            screen.ScreenManager = this;

            screen.RenderTarget = new RenderTarget2D(GraphicsDevice, screen.Width, screen.Height);
            screen.UserInterfaceRenderTarget = new RenderTarget2D(GraphicsDevice, screen.Width, screen.Height);
            screen.LightMap = new LightMap(this.GraphicsDevice);
            screen.ShadowMap = new ShadowMap(this.GraphicsDevice);

            this.LoadedScreens.Add(key, screen);
        }

        public void ChangeScreen(string key)
        {
            this.LastScreen = this.ActiveScreen;
            this.CloseScreen();

            this.OpenScreen(key);
        }

        public void ChangeScreen(string key, params object[] parameters)
        {
            this.LastScreen = this.ActiveScreen;
            this.CloseScreen();

            this.OpenScreen(key, parameters);
        }

        /// <summary>
        /// Closes all screens
        /// </summary>
        public void CloseAll()
        {
            this.LastScreen = this.ActiveScreen;
            this.ActiveScreens.Clear();
        }

        /// <summary>
        /// Opens the screen indicated by key.
        /// </summary>
        /// <param name="key"></param>
        public void OpenScreen(string key, params object[] parameters)
        {
            Screen screen = this.LoadedScreens[key];
            screen.Parameters = parameters;
            screen.OnOpen();

            this.ActiveScreens.Push(screen);
        }

        /// <summary>
        /// Closes the top-most screen.  This should be called so that screens can close themselves.
        /// </summary>
        public void CloseScreen()
        {
            this.LastScreen = this.ActiveScreen;
            this.ActiveScreens.Peek().OnClose();
            this.ActiveScreens.Pop();
        }

        private void UpdateSavingIcon(GameTime gameTime)
        {
            if (!Globals.IsSaving)
            {
                return;
            }

            this._saveIconAnimationElapsed += gameTime.ElapsedGameTime.TotalMilliseconds;
            this._saveIconScale = MathHelper.Lerp(this._saveIconScaleStart, this._saveIconScaleEnd, (float)(this._saveIconAnimationElapsed / 1000d));

            if (this._saveIconAnimationElapsed >= 1000d)
            {
                this._saveIconAnimationElapsed = 0;
                if (this._saveIconScaleStart == 0.5f)
                {
                    this._saveIconScaleStart = 1f;
                    this._saveIconScaleEnd = 0.5f;
                }
                else
                {
                    this._saveIconScaleStart = 0.5f;
                    this._saveIconScaleEnd = 1f;
                    this._saveIconFlashCount++;
                }
            }

            if (this._saveIconFlashCount >= 3)
            {
                Globals.IsSaving = false;
                this._saveIconFlashCount = 0;
                this._saveIconAnimationElapsed = 0;
                this._saveIconScaleStart = 0.5f;
                this._saveIconScaleEnd = 1f;
            }
        }

        private void DrawSavingIcon()
        {
            if (!Globals.IsSaving)
            {
                return;
            }

            int animationScale = 4;
#if ANDROID
            animationScale = 1;
#endif
            UserInterfaceTextureAtlas uiTextures = Database.UserInterfaceTextureAtlases[TextureNames.UIIcons];
            Texture2D spriteSheet = uiTextures.Texture;
            Rectangle sealRect = uiTextures[UIIcons.Seal];
            Vector2 origin = new Vector2(sealRect.Width / 2, sealRect.Height / 2);
            Vector2 position = new Vector2(Globals.ResolutionWidth - sealRect.Width / animationScale, Globals.ResolutionHeight - sealRect.Height / animationScale);

            this.SpriteBatch.Begin(
                sortMode: SpriteSortMode.Deferred,
                blendState: BlendState.NonPremultiplied,
                samplerState: null,
                depthStencilState: null,
                rasterizerState: null,
                effect: null);

            this.SpriteBatch.Draw(
                spriteSheet,
                position,
                sealRect,
                Color.White,
                0f,
                origin,
                new Vector2(this._saveIconScale / animationScale, this._saveIconScale / animationScale),
                SpriteEffects.None,
                0f);

            this.SpriteBatch.End();
        }
    }
}
