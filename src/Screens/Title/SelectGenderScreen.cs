/*
 * Lets a new game's player choose male or female. `OnOpen` sets a temporary `Globals.Player` and
 * builds a back button plus two centred gender buttons. `Update` steps a four-frame walk cycle
 * every half second and updates the buttons. `Draw` renders the tiled background, the buttons, a
 * two-word title and both animated character sprites. Picking a gender resets world state, writes
 * the name and gender into the selected save slot, builds the real player on the intro map and
 * saves. It then clears `Globals.Player` and switches to the opening cutscene.
 */
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Sprites;
using ElysiumSkies.Common.UI;
using ElysiumSkies.Data;
using ElysiumSkies.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Common.Screens.Title
{
    public class SelectGenderScreen : Screen
    {
        #region Variables
        /// <summary>
        /// Tileset frames are played 6, 7, 8, 7 so the walk swings back and forth. `_tileIndex`
        /// indexes this array, not the tileset.
        /// </summary>
        private readonly int[] _animationSequence = new int[] { 6, 7, 8, 7 };
        private int _tileIndex;
        private double _animationDelta;

        private SpriteSheet _maleTileset;
        private SpriteSheet _femaleTileset;

        private Button _backButton;
        private Button _maleButton;
        private Button _femaleButton;
        #endregion Variables

        #region Properties
        public override string Name => ScreenNames.SelectGender;
        private SpriteFont _font => Database.Fonts[FontNames.UserInterfaceFont];
        private SpriteFont _luminariFont => Database.Fonts[FontNames.Luminari];
        private Texture2D _stoneTile => Database.Textures[TextureNames.StoneTile];
        #endregion Properties

        #region Methods
        public override void OnOpen()
        {
            // Set temporarily for the animated player
            Globals.Player = new Player
            {
                FacingDirection = FacingDirections.South,
                HP = 15,
                MaxHP = 15,
                MP = 0,
                MaxMP = 0,
                Gold = 0,
                Tileset = Database.Tilesets["Player001"]
            }.WithAnimationSet(Database.TileAnimationSet("Player001"));

            // These tileset keys match the ones `CreatePlayer` uses for each gender.
            _maleTileset = Database.Tilesets["Player001"];
            _femaleTileset = Database.Tilesets["Player002"];

            // Back Button
            var buttonUp = Database.Textures[TextureNames.BackButton];
            var x = 16;
            var y = 16;
            var position = new Vector2(x, y);
            // The same texture is passed for the up and down states, so this button shows no
            // pressed look. It returns to the title screen without touching save data.
            _backButton = new Button(buttonUp, buttonUp, _font, position)
            {
                HasShadow = true,
                OnClick = (btn) => 
                {
                    ScreenManager.ChangeScreen(ScreenNames.Title);
                }
            };

            // Male Button
            var buttonDown = Database.Textures[TextureNames.ButtonDown];
            buttonUp = Database.Textures[TextureNames.ButtonUp];

            // Both gender buttons are centred horizontally from the up texture's width.
            x = (Width / 2) - (buttonUp.Width / 2);
            // A y of 128 matches the male sprite's y in `DrawPlayer`, so the button lines up with
            // that sprite's top.
            y = 128;
            position = new Vector2(x, y);

            _maleButton = new Button(buttonUp, buttonDown, _font, position)
            {
                Text = "Male",
                HasShadow = true,
                OnClick = SelectMale
            };

            // Female Button
            x = (Width / 2) - (buttonUp.Width / 2);
            // 9 * 32 = 288, the same offset `DrawPlayer` uses for the female sprite's y, so this
            // button shares that sprite's top edge.
            y = Globals.VirtualHeight - (9 * 32);
            position = new Vector2(x, y);

            _femaleButton = new Button(buttonUp, buttonDown, _font, position)
            {
                Text = "Female",
                HasShadow = true,
                OffsetX = -32,
                OnClick = SelectFemale
            };
        }

        /// <summary>
        /// Apart from the gender values, this body is identical to `SelectFemale`, so a change to
        /// one needs the same change in the other. The save entry is filled in and the player
        /// created before `SaveFiles.Save` writes the slot.
        /// </summary>
        private void SelectMale(Button button)
        {
            WorldState.Reset();

            var saveFileSlot = Globals.SelectedSaveSlot;
            // `SelectedSaveSlot` is 1-based: slot 1 maps to `Saves[0]`, and a slot of 0 would
            // index out of range.
            var saveFile = SaveFiles.Saves[saveFileSlot - 1];
            saveFile.PlayerName = Globals.PlayerName;
            saveFile.Gender = "Male";

            Globals.PlayerGender = Gender.Male;
            Globals.Time.TimeOfDay = Time.TimeOfDay.Dawn;

            CreatePlayer(Gender.Male);

            SaveFiles.Save(saveFileSlot);
            Globals.SelectedSaveFile = saveFile;

            // Force player to be created after selecting initial gender for new game
            Globals.Player = null;
            Globals.ShowTutorial = true;

            ScreenManager.CloseScreen();
            ScreenManager.ChangeScreen(ScreenNames.OpeningCutscene);
            Database.AudioManager.StopSong();
        }

        /// <summary>
        /// Mirrors `SelectMale` step for step, with `Gender.Female` and "Female".
        /// </summary>
        private void SelectFemale(Button button)
        {
            WorldState.Reset();

            var saveFileSlot = Globals.SelectedSaveSlot;
            var saveFile = SaveFiles.Saves[saveFileSlot - 1];
            saveFile.PlayerName = Globals.PlayerName;
            saveFile.Gender = "Female";

            Globals.PlayerGender = Gender.Female;
            Globals.Time.TimeOfDay = Time.TimeOfDay.Dawn;

            CreatePlayer(Gender.Female);

            SaveFiles.Save(saveFileSlot);
            Globals.SelectedSaveFile = saveFile;

            // Force player to be created after selecting initial gender for new game
            Globals.Player = null;
            Globals.ShowTutorial = true;

            ScreenManager.CloseScreen();
            ScreenManager.ChangeScreen(ScreenNames.OpeningCutscene);
            Database.AudioManager.StopSong();
        }

        public override void Update(GameTime gameTime)
        {
            // Update animated tiles
            _animationDelta += gameTime.ElapsedGameTime.TotalMilliseconds;
            // Elapsed milliseconds accumulate across frames. At 60 fps (about 16.7 ms per frame),
            // a step advances roughly every 30 frames. Resetting to 0 rather than subtracting the
            // delay drops the overshoot, so steps run slightly longer than 500 ms.
            const double AnimationDelay = 500; // 0.5 seconds per frame

            if (_animationDelta >= AnimationDelay)
            {
                _tileIndex++;
                _animationDelta = 0;

                // Wraps after the fourth step: index 3 becomes 4, which resets to 0.
                if (_tileIndex >= _animationSequence.Length)
                {
                    _tileIndex = 0;
                }
            }

            _backButton.Update(gameTime, Input);
            _maleButton.Update(gameTime, Input);
            _femaleButton.Update(gameTime, Input);
        }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.SetRenderTarget(RenderTarget);
            GraphicsDevice.Clear(Color.Black);

            // In immediate mode the order below is the layering: background, then buttons and
            // titles, then the character sprites on top.
            SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);

            DrawBackground();
            DrawButtons(gameTime);
            DrawPlayer(gameTime);

            SpriteBatch.End();

            Flush(gameTime);
        }

        private void DrawBackground()
        {
            for (var y = 0; y < Height; y += _stoneTile.Height)
            {
                for (var x = 0; x < Width; x += _stoneTile.Width)
                {
                    var position = new Vector2(x, y);
                    // White at 25% opacity over the black clear dims the stone pattern.
                    var color = Color.White.WithOpacity(0.25f);

                    SpriteBatch.Draw(_stoneTile, position, color);
                }
            }
        }

        private void DrawButtons(GameTime gameTime)
        {
            _backButton.Draw(gameTime, SpriteBatch);
            _maleButton.Draw(gameTime, SpriteBatch);
            _femaleButton.Draw(gameTime, SpriteBatch);

            //--- Left Title
            // Calculate the position
            var textSize = _luminariFont.MeasureString("Select");
            var x = -64;
            var y = (Globals.VirtualHeight / 2) - (textSize.Y / 2) - textSize.Y / 2;
            var position = new Vector2(x, y);

            // Text Shadow
            SpriteBatch.DrawStringCentered(_luminariFont, "Select", position + new Vector2(-4, 2), Color.Red.WithOpacity(0.75f));

            // Draw the text
            SpriteBatch.DrawStringCentered(_luminariFont, "Select", position, Color.White);

            //--- Right Title
            // Calculate the position
            textSize = _luminariFont.MeasureString("Gender");
            x = 64;
            y = (Globals.VirtualHeight / 2) - (textSize.Y / 2) + textSize.Y / 2;
            position = new Vector2(x, y);

            // Text Shadow
            SpriteBatch.DrawStringCentered(_luminariFont, "Gender", position + new Vector2(4, 2), Color.Red.WithOpacity(0.75f));

            // Draw the text
            SpriteBatch.DrawStringCentered(_luminariFont, "Gender", position, Color.White);
        }

        private void DrawPlayer(GameTime gameTime)
        {
            // The destination rectangle is the tileset's `Width` and `Height` times 4. For
            // example, a `Width` of 32 gives a 128-pixel-wide sprite.
            const int SCALE = 4;

            //---- MALE
            var rectangle = _maleTileset[_animationSequence[_tileIndex]];
            var width = _maleTileset.Width * SCALE;
            var height = _maleTileset.Height * SCALE;
            var x = 128;
            var y = 128;
            SpriteBatch.Draw(_maleTileset.Texture, new Rectangle(x, y, width, height), rectangle, Color.White);

            //---- FEMALE 
            rectangle = _femaleTileset[_animationSequence[_tileIndex]];
            width = _femaleTileset.Width * SCALE;
            height = _femaleTileset.Height * SCALE;
            // Right-aligns the female sprite with a 128-pixel margin: x = `VirtualWidth` - scaled
            // width - 128.
            x = Globals.VirtualWidth - width - 128;
            y = Globals.VirtualHeight - 288;
            SpriteBatch.Draw(_femaleTileset.Texture, new Rectangle(x, y, width, height), rectangle, Color.White);
        }

        private void CreatePlayer(Gender gender)
        {
            // Generate the Player at the player's start point
            Globals.ChangeMap(Maps.MapNames.Intro, true);
            // The start point (16, 7) is shifted by the intro map's offsets, so `ChangeMap` must
            // run first to make `CurrentMap` the intro map.
            var offsetX = Globals.CurrentMap.OffsetX;
            var offsetY = Globals.CurrentMap.OffsetY;

            Globals.Player = new Player
            {
                Name = Globals.PlayerName,
                Gender = gender,
                Position = new Vector2(16 + offsetX, 7 + offsetY),
                FacingDirection = FacingDirections.South,
                HP = 15,
                MaxHP = 15,
                MP = 0,
                MaxMP = 0,
                Gold = 0,
                Tileset = Database.Tilesets["Player001"]
            }.WithAnimationSet(Database.TileAnimationSet("Player001"));

            // Both genders are built with `Player001` and its animation set. For female players
            // only the tileset is swapped to `Player002`; the animation set stays `Player001`'s.
            if (Globals.Player.Gender == Gender.Female)
            {
                Globals.Player.Tileset = Database.Tilesets["Player002"];
            }

            // Development kit player
            if (Globals.Player.Name == "Demo")
            {
                Globals.Player.Items.Add(Database.Item(ItemNames.Torch));
                Globals.Player.Items.Add(Database.Item(ItemNames.Pickaxe));

                Globals.Player.Level = 8;
                Globals.Player.HP = 120;
                Globals.Player.MaxHP = 120;
                Globals.Player.MP = 120;
                Globals.Player.MaxMP = 120;
                Globals.Player.Gold = 999;
                Globals.Player.Attack = 99;
                Globals.Player.Defense = 99;
                Globals.Player.Weapons.Add(Database.Weapon(WeaponNames.CopperSword));
                Globals.Player.Armor.Add(Database.Armor(ArmorNames.PaddedArmor));
            }
        }
        #endregion Methods
    }
}
