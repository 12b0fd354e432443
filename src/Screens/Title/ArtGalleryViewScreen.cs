using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Common.Screens.Title
{
    public class ArtGalleryViewScreen : Screen
    {
        public override string Name => ElysiumSkies.Screens.ScreenNames.ArtGalleryViewScreen;

        private ArtGalleryPiece _art;
        private Button _backButton;

        private IconButton _nextButton;

        private IconButton _lastButton;

        private IconButton _playAttackSound;
        private IconButton _playAttack2Sounds;
        private IconButton _playDieSound;
        private IconButton _playHitSound;
        private IconButton _playMissSound;

        private SpriteFont _font => Database.Fonts[FontNames.Luminari];
        private SpriteFont _smallFont => Database.Fonts[FontNames.UserInterfaceFontSmall];

        private Texture2D _stoneTile => Database.Textures[TextureNames.StoneTile];
        private Texture2D _background => Database.Textures[TextureNames.ArtBackground];
        private Texture2D _dialog => Database.Textures[TextureNames.BattleDialog2];

        private EnemyBattleStates State { get; set; }

        public override void OnOpen()
        {
            this._art = (ArtGalleryPiece)this.Parameters[0];
            this.State = EnemyBattleStates.Full;

            Texture2D backButtonTexture = Database.Textures[TextureNames.BackButton];
            int x = 16;
            int y = 16;
            Vector2 position = new Vector2(x, y);
            this._backButton = new Button(
                texture: backButtonTexture,
                activeTexture: backButtonTexture,
                font: this._font,
                position: position)
            {
                HasShadow = true,
                OnClick = (button) =>
                {
                    this.ScreenManager.ChangeScreen(ElysiumSkies.Screens.ScreenNames.ArtGalleryScreen);
                }
            };

            Texture2D upTexture = Database.Textures[TextureNames.BattleButtonUp];
            Texture2D downTexture = Database.Textures[TextureNames.BattleButtonDown];

            x = -32;
            y = 382;
            position = new Vector2(x, y);
            this._lastButton = new IconButton(
                texture: upTexture,
                activeTexture: downTexture,
                icon: IconNames.LeftArrow2,
                font: this._font,
                position: position,
                center: false)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                ShowBackground = false,
                OnClick = (button) =>
                {
                    switch (this.State)
                    {
                        case EnemyBattleStates.Dead:
                            this.State = EnemyBattleStates.Percent25;
                            break;
                        case EnemyBattleStates.Percent25:
                            this.State = EnemyBattleStates.Percent50;
                            break;
                        case EnemyBattleStates.Percent50:
                            this.State = EnemyBattleStates.Percent75;
                            break;
                        case EnemyBattleStates.Percent75:
                            this.State = EnemyBattleStates.Full;
                            break;
                        case EnemyBattleStates.Full:
                            this.State = EnemyBattleStates.Dead;
                            break;
                    }
                }
            };

            x = Globals.VirtualWidth - 32 - upTexture.Width / 2;
            y = 382;
            position = new Vector2(x, y);
            this._nextButton = new IconButton(
                texture: upTexture,
                activeTexture: downTexture,
                icon: IconNames.RightArrow2,
                font: this._font,
                position: position,
                center: false)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                ShowBackground = false,
                OnClick = (button) =>
                {
                    switch (this.State)
                    {
                        case EnemyBattleStates.Dead:
                            this.State = EnemyBattleStates.Full;
                            break;
                        case EnemyBattleStates.Percent25:
                            this.State = EnemyBattleStates.Dead;
                            break;
                        case EnemyBattleStates.Percent50:
                            this.State = EnemyBattleStates.Percent25;
                            break;
                        case EnemyBattleStates.Percent75:
                            this.State = EnemyBattleStates.Percent50;
                            break;
                        case EnemyBattleStates.Full:
                            this.State = EnemyBattleStates.Percent75;
                            break;
                    }
                }
            };

            x = 80;
            y = 640;
            position = new Vector2(x, y);
            this._playAttackSound = new IconButton(
                texture: upTexture,
                activeTexture: downTexture,
                icon: IconNames.PinkNote,
                font: this._font,
                position: position,
                center: false)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                ShowBackground = false,
                OnClick = (button) =>
                {
                    this._art.Enemy.AttackResult = new AttackResult
                    {
                        AttackType = AttackType.Normal
                    };
                    this._art.Enemy.PlaySoundAttack();
                }
            };

            x = 200;
            y = 640;
            position = new Vector2(x, y);
            this._playAttack2Sounds = new IconButton(
                texture: upTexture,
                activeTexture: downTexture,
                icon: IconNames.RedNote,
                font: this._font,
                position: position,
                center: false)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                ShowBackground = false,
                OnClick = (button) =>
                {
                    this._art.Enemy.AttackResult = new AttackResult
                    {
                        AttackType = AttackType.Variation1
                    };
                    this._art.Enemy.PlaySoundAttack();
                }
            };

            x = 320;
            y = 640;
            position = new Vector2(x, y);
            this._playHitSound = new IconButton(
                texture: upTexture,
                activeTexture: downTexture,
                icon: IconNames.PurpleNote,
                font: this._font,
                position: position,
                center: false)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                ShowBackground = false,
                OnClick = (button) =>
                {
                    this._art.Enemy.PlaySoundGotHit();
                }
            };

            x = 440;
            y = 640;
            position = new Vector2(x, y);
            this._playMissSound = new IconButton(
                texture: upTexture,
                activeTexture: downTexture,
                icon: IconNames.YellowNote,
                font: this._font,
                position: position,
                center: false)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                ShowBackground = false,
                OnClick = (button) =>
                {
                    this._art.Enemy.PlaySoundMiss();
                }
            };

            x = 560;
            y = 640;
            position = new Vector2(x, y);
            this._playDieSound = new IconButton(
                texture: upTexture,
                activeTexture: downTexture,
                icon: IconNames.BlackNote,
                font: this._font,
                position: position,
                center: false)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                ShowBackground = false,
                OnClick = (button) =>
                {
                    this._art.Enemy.PlaySoundDie();
                }
            };
        }

        public override void Update(GameTime gameTime)
        {
#if ANDROID
            this._backButton.Update(gameTime, this.Input);
            if (this._art.IsMonster)
            {
                this._lastButton.Update(gameTime, this.Input);
                this._nextButton.Update(gameTime, this.Input);
                this._playAttackSound.Update(gameTime, this.Input);
                this._playAttack2Sounds.Update(gameTime, this.Input);
                this._playHitSound.Update(gameTime, this.Input);
                this._playMissSound.Update(gameTime, this.Input);
                this._playDieSound.Update(gameTime, this.Input);
            }
#endif
        }

        public override void Draw(GameTime gameTime)
        {
            this.GraphicsDevice.SetRenderTarget(this.RenderTarget);
            this.GraphicsDevice.Clear(Microsoft.Xna.Framework.Color.Black);

            this.SpriteBatch.Begin(
                sortMode: SpriteSortMode.Immediate,
                blendState: BlendState.NonPremultiplied,
                samplerState: null,
                depthStencilState: null,
                rasterizerState: null,
                effect: null);
            this.DrawBackground();
            this.DrawArt();
            this.DrawButtons(gameTime);
            this.SpriteBatch.End();

            this.Flush(gameTime);
        }

        private void DrawBackground()
        {
            for (int y = 0; y < this.Height; y += this._stoneTile.Height)
            {
                for (int x = 0; x < this.Width; x += this._stoneTile.Width)
                {
                    this.SpriteBatch.Draw(this._stoneTile, new Vector2(x, y), Microsoft.Xna.Framework.Color.White.WithOpacity(0.25f));
                }
            }
        }

        private void DrawButtons(GameTime gameTime)
        {
            this._backButton.Draw(gameTime, this.SpriteBatch);
            if (this._art.IsMonster)
            {
                this._lastButton.Draw(gameTime, this.SpriteBatch);
                this._nextButton.Draw(gameTime, this.SpriteBatch);
                this._playAttackSound.Draw(gameTime, this.SpriteBatch);
                this._playAttack2Sounds.Draw(gameTime, this.SpriteBatch);
                this._playHitSound.Draw(gameTime, this.SpriteBatch);
                this._playMissSound.Draw(gameTime, this.SpriteBatch);
                this._playDieSound.Draw(gameTime, this.SpriteBatch);
            }
        }

        private void DrawArt()
        {
            Rectangle rectangle = new Rectangle(64, 128, 640, 640);

            if (this._art.IsMonster)
            {
                this.SpriteBatch.Draw(this._background, rectangle, Microsoft.Xna.Framework.Color.White);

                Texture2D texture = this._art.Enemy.Textures[this.State];
                if (!Globals.Gore)
                {
                    texture = this._art.Enemy.Textures[EnemyBattleStates.Full];
                }

                this.SpriteBatch.Draw(texture, rectangle, Microsoft.Xna.Framework.Color.White);
            }
            else
            {
                this.SpriteBatch.Draw(this._art.Texture, rectangle, Microsoft.Xna.Framework.Color.White);
            }

            string title = this._art.Name;
            Vector2 titleSize = this._font.MeasureString(title);
            float titleX = (Globals.VirtualWidth / 2f) - (titleSize.X / 2f);
            float titleY = 16;
            this.SpriteBatch.DrawString(this._font, title, new Vector2(titleX + 2, titleY + 2), Microsoft.Xna.Framework.Color.Black.WithOpacity(0.75f));
            this.SpriteBatch.DrawString(this._font, title, new Vector2(titleX, titleY), Microsoft.Xna.Framework.Color.LightBlue);

            float dialogX = (Globals.VirtualWidth / 2) - (this._dialog.Width / 2);
            float dialogY = 748;
            this.SpriteBatch.Draw(this._dialog, new Vector2(dialogX, dialogY), Microsoft.Xna.Framework.Color.White);

            //Draw the text
            if (this._art.IsMonster)
            {
                dialogX += 32;
                var split = this._smallFont.Split(this._art.Enemy.FlavorText, this._dialog.Width - 128);
                foreach (string line in split)
                {
                    dialogY += 64;
                    this.SpriteBatch.DrawString(this._smallFont, line, new Vector2(dialogX, dialogY), Microsoft.Xna.Framework.Color.Black);
                }
            }
            else
            {
                dialogX += 32;
                var split = this._smallFont.Split(this._art.FlavorText, this._dialog.Width - 128);
                foreach (string line in split)
                {
                    dialogY += 64;
                    this.SpriteBatch.DrawString(this._smallFont, line, new Vector2(dialogX, dialogY), Microsoft.Xna.Framework.Color.Black);
                }
            }
        }
    }
}
