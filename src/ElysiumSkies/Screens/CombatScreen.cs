/*
 * Runs one battle between the player and a single enemy, from picking the foe and backdrop when
 * the screen opens to the victory, defeat or escape that hands control to another screen. OnOpen
 * calls its loaders in a fixed order: Reset clears per-battle state, and LoadEncounter picks the
 * enemy that LoadAnimations and LoadSounds then read. Each Update advances two finite state
 * machines whose states are methods of this class. The player machine moves through Idle,
 * PlayerAttack, SelectMagic, SelectItem, CastMagic, UseItem, TryToRun, Win and Lose. The enemy
 * machine cycles EnemyIdle, EnemyWarn and EnemyAttack, and reads the player machine to stop once
 * the battle is decided. The two machines share the timer bars, both HP values and the
 * combat-number list, and Draw picks its overlay from the player machine's current state.
 */
namespace ElysiumSkies.Screens
{
    using System.Collections.Generic;
    using System.Linq;
    using Common;
    using Common.Animation;
    using Common.Audio;
    using Common.Data;
    using Common.Data.Objects;
    using Common.Extensions;
    using Common.Input;
    using Common.Maps;
    using Common.Math;
    using Common.Screens;
    using Common.Tiles;
    using Common.UI;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Keys = Microsoft.Xna.Framework.Input.Keys;

    /// <summary>
    ///     A class representing the combat screen.
    /// </summary>
    public class CombatScreen : Screen
    {
        #region Fields

        /// <summary>
        ///     Controls within the combat screen.
        /// </summary>
        private List<UserInterfaceControl> _controls = new List<UserInterfaceControl>();

        /// <summary>
        ///     The delay between attacks.
        /// </summary>
        private double _attackDelay = 500d;

        /// <summary>
        /// Picked by InitializeBackdrop from the map and tile under the player, then drawn behind
        /// the enemy sprite by DrawEnemyRegion.
        /// </summary>
        private Texture2D _backdrop;
        /// <summary>
        /// UpdatePlayer copies the player's HP into this bar and MP into the mana bar on every
        /// update, so damage and healing elsewhere show up without touching the bars directly.
        /// </summary>
        private GemProgress _healthBar;
        private GemProgress _manaBar;
        /// <summary>
        /// Player turn timer in milliseconds, filled by UpdateTimers. Idle enables the action
        /// buttons only while it is full, and PlayerAttack, TryToRun and a row tap in SelectMagic
        /// or SelectItem set it back to 0.
        /// </summary>
        private GemProgress _timerBar;
        /// <summary>
        /// Hidden enemy turn timer at the same spot as the player's bar, filled at the same rate.
        /// EnemyIdle waits for it to be full, and EnemyAttack sets it back to 0.
        /// </summary>
        private GemProgress _enemyTimerBar;

        /// <summary>
        ///     The cancel magic button.
        /// </summary>
        private GemButton _cancelMagicButton;

        /// <summary>
        /// The cancel item button.
        /// </summary>
        private GemButton _cancelItemButton;

        /// <summary>
        ///     The attack button.
        /// </summary>
        private GemButton _attackButton;

        /// <summary>
        ///     The magic button.
        /// </summary>
        private GemButton _magicButton;

        /// <summary>
        /// The item button.
        /// </summary>
        private GemButton _itemButton;

        /// <summary>
        ///     The run button.
        /// </summary>
        private GemButton _runButton;

        /// <summary>
        /// The select panel.
        /// </summary>
        private GemPanel _selectPanel;

        /// <summary>
        /// The select header.
        /// </summary>
        private GemButton _selectHeader;

        /// <summary>
        /// The result panel.
        /// </summary>
        private GemPanel _resultPanel;

        /// <summary>
        ///     The enemy's name panel.
        /// </summary>
        private GemButton _enemyNamePanel;

        /// <summary>
        ///     The page buttons.
        /// </summary>
        private GemButton _lastPageButton, _nextPageButton;

        /// <summary>
        ///     The delay between results.
        /// </summary>
        private double _resultDelay = 1000d;

        /// <summary>
        ///     The player's state machine.
        /// </summary>
        private FiniteStateMachine _playerMachine;

        /// <summary>
        ///     The enemy's state machine.
        /// </summary>
        private FiniteStateMachine _enemyMachine;

        /// <summary>
        ///     The amount of damage caused to the enemy.
        /// </summary>
        private string _enemyDamage;

        /// <summary>
        ///     The amount of damage caused to the player.
        /// </summary>
        private string _playerDamage;

        /// <summary>
        ///     The amount of time elapsed since damage was caused.
        /// </summary>
        private double _damageElapsed;

        /// <summary>
        ///     The amount of experience the player gained.
        /// </summary>
        private int _experienceGained;

        /// <summary>
        ///     The amount of gold the player gained.
        /// </summary>
        private int _goldGained;

        /// <summary>
        ///     The item the player has received.
        /// </summary>
        private Item _itemDropped;

        /// <summary>
        ///     The weapon the player has received.
        /// </summary>
        private Weapon _weaponDropped;

        /// <summary>
        /// The shield the player has received.
        /// </summary>
        private Shield _shieldDropped;

        /// <summary>
        /// The armor the player has received.
        /// </summary>
        private Armor _armorDropped;

        /// <summary>
        ///     The delay until combat idle.
        /// </summary>
        private double _idleDelayElapsed;

        /// <summary>
        ///     Is the enemy's attack complete?
        /// </summary>
        private bool _enemyAttackComplete;

        /// <summary>
        /// Should we show the level up stuff?
        /// </summary>
        private bool _showLevelUp;

        /// <summary>
        /// Has the player leveled up?
        /// </summary>
        private bool _leveledUp;

        /// <summary>
        /// The result of the level up.
        /// </summary>
        private LevelUpResult _levelUpResult;

        /// <summary>
        /// The current page we are on.
        /// </summary>
        private int _currentPage;

        /// <summary>
        /// The last page the list can have, counting from page 0.
        /// </summary>
        private int _pageCount;

        /// <summary>
        /// How many items per page.
        /// </summary>
        private int _itemsPerPage = 7;

        /// <summary>
        ///     The bounds of each spell list item.
        /// </summary>
        private List<Rectangle> _itemBounds;

        /// <summary>
        ///     The result of the spells cast.
        /// </summary>
        private SpellResult _spellResult;

        /// <summary>
        /// The result of the item usage.
        /// </summary>
        private ItemResult _itemResult;

        /// <summary>
        ///     Is the enemy attacking?
        /// </summary>
        private bool _enemyAttacking;

        /// <summary>
        ///     The amount of times the enemy has flashed.
        /// </summary>
        private double _enemyAttackingFlashCount;

        /// <summary>
        ///     The enemy's opacity flash speed.
        /// </summary>
        private float _enemyAttackingFlashOpacity;

        /// <summary>
        ///     The size of the enemy's warning.
        /// </summary>
        private float _enemyAttackingWarningSize;

        /// <summary>
        ///     The warning delay.
        /// </summary>
        private double _warnDelay;

        /// <summary>
        /// The fade delay.
        /// </summary>
        private double _fadeDelay;

        /// <summary>
        /// The fade opacity.
        /// </summary>
        private float _fadeOpacity;

        /// <summary>
        ///     The chest falling delay.
        /// </summary>
        private double _chestFallDelay;

        /// <summary>
        ///     The offset the chest is falling.
        /// </summary>
        private float _chestFallOffsetY;

        /// <summary>
        ///     Has the chest dropped?
        /// </summary>
        private bool _chestDropped;

        /// <summary>
        ///     Did the chest land sound play?
        /// </summary>
        private bool _chestDropSoundPlayed;

        /// <summary>
        ///     The spells available to cast.
        /// </summary>
        private List<string> _spellsAvailable;

        /// <summary>
        ///     The items available for usage.
        /// </summary>
        private List<string> _itemsAvailable;

        /// <summary>
        ///     The combat numbers that have been created.
        /// </summary>
        private List<CombatNumber> _combatNumbers;

        /// <summary>
        ///     The sparkle animation.
        /// </summary>
        private SparkleAnimation _sparkle;

        /// <summary>
        /// The skip encounter bounds.
        /// </summary>
        private Rectangle _skipEncounterBounds;

        /// <summary>
        /// Is the screen transitioning?
        /// </summary>
        private bool _transitioning;

        /// <summary>
        /// The Y of the transition.
        /// </summary>
        private int _transitionY;

        /// <summary>
        /// The attack animation delay.
        /// </summary>
        private double _attackAnimationDelay;

        /// <summary>
        /// The attack animation.
        /// </summary>
        private FrameAnimation _attackAnimation;

        #endregion

        #region Properties

        /// <summary>
        ///     Gets the name of the screen.
        /// </summary>
        public override string Name => ScreenNames.Combat;

        /// <summary>
        ///     Gets the font.
        /// </summary>
        private SpriteFont _font => Database.Fonts[FontNames.LuminariMedium];

        /// <summary>
        ///     Gets the stone tile.
        /// </summary>
        private Texture2D _stoneTile => Database.Textures[TextureNames.StoneTile];

        /// <summary>
        ///     Gets the gradient font.
        /// </summary>
        private SpriteFont _gradientFont => Database.Fonts[FontNames.KenneyGradient];

        /// <summary>
        /// Gets a small font.
        /// </summary>
        private SpriteFont _smallFont => Database.Fonts[FontNames.LuminariSmall];

        /// <summary>
        /// Gets a tiny font.
        /// </summary>
        private SpriteFont _tinyFont => Database.Fonts[FontNames.LuminariTiny];

        /// <summary>
        ///     Gets the one pixel texture.
        /// </summary>
        private Texture2D _onePixel => Database.Textures[TextureNames.OnePixel];

        /// <summary>
        ///     Gets the background that displays victory.
        /// </summary>
        private Texture2D _victory => Database.Textures[TextureNames.Victory];

        /// <summary>
        ///     Gets the background that displays defeat.
        /// </summary>
        private Texture2D _defeat => Database.Textures[TextureNames.Defeat];

        /// <summary>
        ///     Gets the background that displays level up.
        /// </summary>
        private Texture2D _levelUp => Database.Textures[TextureNames.LevelUp];

        /// <summary>
        ///     Gets or sets the enemy.
        /// </summary>
        private Enemy _enemy { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether or not the encounter is forced.
        /// </summary>
        private bool _isForced { get; set; }

        #endregion

        #region Method

        /// <summary>
        /// Handles the opening of the screen.
        /// </summary>
        public override void OnOpen()
        {
            // Reset must run first: it empties the combat-number and availability lists, clears
            // the enemy and drop fields, and rebuilds the attack animation from the weapon
            // equipped right now. It also sets _transitioning with _transitionY at the full
            // virtual height, so each battle starts with the slide-in.
            this.Reset();
            // Must come before LoadAnimations and LoadSounds, which read the chosen enemy's
            // texture size and level.
            this.LoadEncounter();
            this.LoadUserInterface();
            // New machines each time the screen opens, so a Win or Lose state from the previous
            // battle does not carry over.
            this.LoadMachines();
            this.LoadItemBounds();
            this.LoadAnimations();
            this.InitializeBackdrop();
            this.LoadSounds();
        }

        /// <summary>
        /// Loads the encounter.
        /// </summary>
        private void LoadEncounter()
        {
            // The list is fetched even when a forced encounter then replaces its choice;
            // GetEncounters reads the "Encounters" layer at the player's tile.
            var encounterList = this.GetEncounters();

            // A forced encounter is used once: it is cleared from Globals so the next random
            // battle does not repeat it, and _isForced records it so Win can invoke
            // ForcedEncounterComplete when leaving.
            if (Globals.ForcedEncounter != null)
            {
                this._enemy = Globals.ForcedEncounter;
                Globals.ForcedEncounter = null;
                this._isForced = true;
            }
            else
            {
                this._enemy = encounterList.Next();
            }

            // The chosen enemy is published as Globals.CurrentEnemy, and its id is passed to
            // ArtGalleryPieces.CheckMonster.
            Globals.CurrentEnemy = this._enemy;
            ArtGalleryPieces.CheckMonster(this._enemy.Id);
            // Every battle starts the enemy at its MaxHP with the Full state, so any HP left on
            // the same object from an earlier fight is replaced.
            this._enemy.State = EnemyBattleStates.Full;
            this._enemy.HP = this._enemy.MaxHP;
        }

        /// <summary>
        ///     Loads the user interface.
        /// </summary>
        private void LoadUserInterface()
        {
            // Cleared so that reopening the screen rebuilds the list instead of stacking a second
            // set of controls onto it.
            this._controls.Clear();
            // Only controls added to _controls are updated by UpdateControls and drawn by
            // DrawUserInterface. The cancel, page, select-header and result controls built further
            // down stay out of the list; the selection and result methods update and draw them
            // themselves.
            var backdropPanel = new GemPanel(GemPanelType.Large, new Vector2(64, 64), new Vector2(640, 640));
            this._controls.Add(backdropPanel);
            var buttonHolder = new GemPanel(GemPanelType.Large, new Vector2(64, 846), new Vector2(640, 416));
            this._controls.Add(buttonHolder);
            // The Value set here is only the opening figure; UpdatePlayer rewrites it from
            // Globals.Player on every update.
            this._healthBar = new GemProgress(GemProgressColor.Red, new Vector2(192, 992), 458) { Value = Globals.Player.HP, Maximum = Globals.Player.MaxHP };
            this._controls.Add(this._healthBar);
            // Maximum 3000 is in milliseconds, because UpdateTimers adds elapsed milliseconds, so
            // the bar fills about three seconds after being set to 0.
            this._timerBar = new GemProgress(GemProgressColor.Yellow, new Vector2(192, 1057), 458) { Value = 0, Maximum = 3000 };
            this._controls.Add(this._timerBar);
            // Same position and Maximum as the player timer but not visible. It only paces
            // EnemyIdle, and it fills at the same rate until EnemyAttack sets it back to 0.
            this._enemyTimerBar = new GemProgress(GemProgressColor.Yellow, new Vector2(192, 1057), 458) { IsVisible = false, Value = 0, Maximum = 3000 };
            this._controls.Add(this._enemyTimerBar);
            this._manaBar = new GemProgress(GemProgressColor.Purple, new Vector2(192, 1132), 458) { Value = Globals.Player.MP, Maximum = Globals.Player.MaxMP };
            this._controls.Add(this._manaBar);
            var clockIcon = new GemIcon(UIIcons.Hourglass, new Vector2(180, 1038), true);
            this._controls.Add(clockIcon);
            var healthIcon = new GemIcon(UIIcons.Heart, new Vector2(96, 942), false);
            this._controls.Add(healthIcon);
            var elixirIcon = new GemIcon(UIIcons.Elixir, new Vector2(96, 1082), false);
            this._controls.Add(elixirIcon);
            // The attack icon is taken from the weapon equipped when the screen opens. All four
            // action buttons start disabled; Idle turns them on once the timer bar is full.
            this._attackButton = new GemButton(GemButtonColor.Red, GemButtonType.Small, Globals.Player.WeaponEquipped.UIIcon)
                                {
                                    Name = "btnAttack",
                                    Rotate45 = true,
                                    Position = new Vector2(6, 768),
                                    OnClick = this.OnAttackClick,
                                    IsEnabled = false
                                };
            this._controls.Add(this._attackButton);
            this._magicButton = new GemButton(GemButtonColor.Purple, GemButtonType.Small, UIIcons.SpellBook)
                               {
                                   Name = "btnMagic",
                                   Position = new Vector2(195, 768),
                                   IconScale = 0.9f,
                                   OnClick = this.OnMagicClick,
                                   IsEnabled = false
                               };
            this._controls.Add(this._magicButton);
            this._itemButton = new GemButton(GemButtonColor.Green, GemButtonType.Small, UIIcons.Backpack)
                              {
                                  Name = "btnInventory",
                                  Position = new Vector2(384, 768),
                                  IconScale = 0.7f,
                                  IconOffset = new Vector2(14, 12),
                                  OnClick = this.OnItemClick,
                                  IsEnabled = false
                              };
            this._controls.Add(this._itemButton);
            this._runButton = new GemButton(GemButtonColor.Yellow, GemButtonType.Small, UIIcons.Escape)
                             {
                                 Name = "btnEscape",
                                 Position = new Vector2(573, 768),
                                 IconScale = 0.7f,
                                 IconOffset = new Vector2(14, 12),
                                 OnClick = this.OnEscapeClick,
                                 IsEnabled = false
                             };
            this._controls.Add(this._runButton);
            // Created with empty text; DrawText paints the enemy name over it and widens it for
            // long names. ZIndex 1 places it in the second DrawUserInterface pass, above the enemy
            // sprite.
            this._enemyNamePanel = new GemButton(GemButtonColor.Red, GemButtonType.Large, "")
                                  {
                                      Position = new Vector2(192, 16),
                                      Size = new Vector2(256, 64),
                                      ZIndex = 1,
                                      IsEnabled = false
                                  };
            this._controls.Add(this._enemyNamePanel);
            // Centred horizontally at half the virtual width minus 95. Both cancel buttons send
            // the player machine back to Idle without resetting the timer, so the action buttons
            // come back at once.
            this._cancelMagicButton = new GemButton(GemButtonColor.Red, GemButtonType.Small, UIIcons.Cancel)
                               {
                                   Position = new Vector2(Globals.VirtualWidth / 2f - 95, 992),
                                   IconScale = 0.7f,
                                   IconOffset = new Vector2(14, 12),
                                   OnClick = this.CancelSelectMagic
                               };
            this._cancelItemButton = new GemButton(GemButtonColor.Red, GemButtonType.Small, UIIcons.Cancel)
                                {
                                    Position = new Vector2(Globals.VirtualWidth / 2f - 95, 992),
                                    IconScale = 0.7f,
                                    IconOffset = new Vector2(14, 12),
                                    OnClick = this.CancelSelectItem
                                };
            // The select panel uses the same rectangle as the backdrop panel, so the spell or item
            // list covers the enemy area. The result panel uses the button holder's rectangle, so
            // victory and defeat text replaces the action area.
            this._selectPanel = new GemPanel(GemPanelType.Large, new Vector2(64, 64), new Vector2(640, 640));
            this._resultPanel = new GemPanel(GemPanelType.Large, new Vector2(64, 846), new Vector2(640, 416));
            this._selectHeader = new GemButton(GemButtonColor.Red, GemButtonType.Large, "")
                                 {
                                     Position = new Vector2(192, 16),
                                     Size = new Vector2(256, 64),
                                     ZIndex = 1,
                                     IsEnabled = false
                                 };
            // Previous page stops at 0. Both page buttons are updated only in SelectMagic and
            // SelectItem, and drawn only by the list-drawing methods.
            this._lastPageButton = new GemButton(GemButtonColor.Red, GemButtonType.Small, UIIcons.LeftArrow)
                              {
                                  Position = new Vector2(6, 768),
                                  IconScale = 0.7f,
                                  IconOffset = new Vector2(14, 12),
                                  OnClick = (button) =>
                                          {
                                              this._currentPage--;
                                              if (this._currentPage < 0)
                                              {
                                                  this._currentPage = 0;
                                              }
                                          }
                              };
            // Next page stops at _pageCount, the last zero-based page index set by OnMagicClick or
            // OnItemClick. For example, 15 entries at 7 per page give (15 - 1) / 7 = 2, so the
            // pages are 0, 1 and 2.
            this._nextPageButton = new GemButton(GemButtonColor.Red, GemButtonType.Small, UIIcons.RightArrow)
                               {
                                   Position = new Vector2(576, 768),
                                   IconScale = 0.7f,
                                   IconOffset = new Vector2(14, 12),
                                   OnClick = (button) =>
                                           {
                                               this._currentPage++;
                                               if (this._currentPage >= this._pageCount)
                                               {
                                                   this._currentPage = this._pageCount;
                                               }
                                           }
                               };
        }

        /// <summary>
        ///     Loads the machines.
        /// </summary>
        private void LoadMachines()
        {
            // Both machines start idle. Only the player machine reacts to input and decides the
            // outcome; the enemy states check it on each update and do nothing once it reaches Win
            // or Lose.
            this._playerMachine = new FiniteStateMachine();
            this._playerMachine.SetState(this.Idle);
            this._enemyMachine = new FiniteStateMachine();
            this._enemyMachine.SetState(this.EnemyIdle);
        }

        /// <summary>
        /// Loads the item bounds.
        /// </summary>
        private void LoadItemBounds()
        {
            // Builds one touch rectangle per list row, laid out like the rows DrawMagicList and
            // DrawItemList paint: 72 px tall, starting at y 96. With 7 rows the last one spans y
            // 528 to 600 before AdjustForScreen is applied.
            this._itemBounds = new List<Rectangle>();
            var x = 96;
            var y = 96;
            var height = 72;

            // The position i in this list is the index later passed to SelectSpell or SelectItem,
            // counted within the current page rather than across the whole list.
            for (var i = 0; i < this._itemsPerPage; i += 1)
            {
                var bounds = new Rectangle(x, y, 575, height).AdjustForScreen();
                this._itemBounds.Add(bounds);
                y += height;
            }
        }

        /// <summary>
        /// Loads the animations.
        /// </summary>
        private void LoadAnimations()
        {
            // The sparkle position comes from the enemy texture size. For a 256 by 256 texture, x
            // = 128 - 64 = 64 and y = 192 + 128 = 320. It is drawn and updated only when a chest
            // dropped.
            this._sparkle = new SparkleAnimation(new Vector2(((this._enemy.Texture.Width / 2) - 64), 192 + (this._enemy.Texture.Height / 2)), 320);
        }

        /// <summary>
        /// Loads the sounds.
        /// </summary>
        private void LoadSounds()
        {
            // The danger sound plays once when the screen opens, before the battle song starts.
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.Danger);
            // Boss music plays when the enemy is at least three levels above the player. At player
            // level 5, an enemy of level 8 gets BossBattle and one of level 7 gets Battle.
            Database.AudioManager.PlaySong(this._enemy.Level >= Globals.Player.Level + 3 ? SongNames.Music.BossBattle : SongNames.Music.Battle, true);
        }

        /// <summary>
        /// Initializes the backdrop.
        /// </summary>
        private void InitializeBackdrop()
        {
            // Default instances, so the type checks below always have an object for the ground
            // tile. On the map path, the detail and overlay entries can become null through
            // SingleOrDefault, which the later checks guard against.
            var currentTileProperty = new TileProperty();
            var detailTileProperty = new TileProperty();
            var overlayTileProperty = new TileProperty();
            // The flag is copied before the branch below clears it, so the terrain checks further
            // down can still tell that this battle used a forced backdrop and skip them.
            var isForcedBackdrop = Globals.ForcedBackdrop;

            if (Globals.ForcedBackdrop)
            {
                // A forced backdrop is looked up by name and applies to one battle only; the flag
                // is reset straight after.
                this._backdrop = Database.Textures[Globals.ForcedBackdropName];
                Globals.ForcedBackdrop = false;
            }
            else
            {
                var position = Globals.Player.Position;
                // The tile id is read at the player's position truncated to int, indexed [x, y].
                // The ground tile needs exactly one matching TileProperty, because Single throws
                // on zero or several; the detail and overlay tiles use SingleOrDefault and may
                // have none.
                var currentTile = Globals.CurrentMap.Layers.Single(x => x.Name == "Ground").Data[(int)position.X, (int)position.Y];
                currentTileProperty = Database.TileProperties.Single(x => x.Id == currentTile);
                var detailTile = Globals.CurrentMap.Layers.Single(x => x.Name == "Detail").Data[(int)position.X, (int)position.Y];
                detailTileProperty = Database.TileProperties.SingleOrDefault(x => x.Id == detailTile);
                var overlayTile = Globals.CurrentMap.Layers.Single(x => x.Name == "Overlay").Data[(int)position.X, (int)position.Y];
                overlayTileProperty = Database.TileProperties.SingleOrDefault(x => x.Id == overlayTile);
                // Grassland is the fallback when none of the terrain checks below matches.
                this._backdrop = Database.Textures[TextureNames.GrasslandBackdrop];
            }

            // Later rules override earlier ones. The ground tile decides first, a detail tile that
            // has a property overrides it, and a hills detail under a mine-adit or cave-entrance
            // overlay overrides both. For example, ground Grassland with detail Hills and overlay
            // CaveEntrance ends on the cave backdrop. Cave and mine maps win over terrain in both
            // chains.
            if (isForcedBackdrop == false)
            {
                if (Globals.CurrentMap.IsCave)
                {
                    this._backdrop = Database.Textures[TextureNames.InnerCaveBackdrop];
                    ArtGalleryPieces.CheckBackground("InnerCave");
                }
                else if (Globals.CurrentMap.IsMine)
                {
                    this._backdrop = Database.Textures[TextureNames.MineBackdrop];
                    ArtGalleryPieces.CheckBackground("Mine");
                }
                else if (currentTileProperty.Type == FieldTypes.Desert)
                {
                    this._backdrop = Database.Textures[TextureNames.DesertBackdrop];
                    ArtGalleryPieces.CheckBackground("Desert");
                }
                else if (currentTileProperty.Type == FieldTypes.Forest)
                {
                    this._backdrop = Database.Textures[TextureNames.ForestBackdrop];
                    ArtGalleryPieces.CheckBackground("Forest");
                }
                else if (currentTileProperty.Type == FieldTypes.Grassland)
                {
                    this._backdrop = Database.Textures[TextureNames.GrasslandBackdrop];
                    ArtGalleryPieces.CheckBackground("Grassland");
                }
                else if (currentTileProperty.Type == FieldTypes.Hills)
                {
                    this._backdrop = Database.Textures[TextureNames.HillsBackdrop];
                    ArtGalleryPieces.CheckBackground("Hills");
                }
                else if (currentTileProperty.Type == FieldTypes.Beach || currentTileProperty.Type == FieldTypes.Beach2)
                {
                    // Beach tiles split between two backdrops on a D100 roll: below 50 gives
                    // Beach, anything else gives SnowyHills, which is recorded under "Beach2".
                    if (Globals.Dice.Roll(Dice.D100) < 50)
                    {
                        this._backdrop = Database.Textures[TextureNames.Beach];
                        ArtGalleryPieces.CheckBackground("Beach");
                    }
                    else
                    {
                        this._backdrop = Database.Textures[TextureNames.SnowyHills];
                        ArtGalleryPieces.CheckBackground("Beach2");
                    }
                }

                // Repeats the cave, mine and terrain chain for the detail tile. Beach types are
                // not listed here, so a beach detail tile keeps whatever the ground tile chose.
                if (detailTileProperty != null)
                {
                    if (Globals.CurrentMap.IsCave)
                    {
                        this._backdrop = Database.Textures[TextureNames.InnerCaveBackdrop];
                        ArtGalleryPieces.CheckBackground("InnerCave");
                    }
                    else if (Globals.CurrentMap.IsMine)
                    {
                        this._backdrop = Database.Textures[TextureNames.MineBackdrop];
                        ArtGalleryPieces.CheckBackground("Mine");
                    }
                    else if (detailTileProperty.Type == FieldTypes.Desert)
                    {
                        this._backdrop = Database.Textures[TextureNames.DesertBackdrop];
                        ArtGalleryPieces.CheckBackground("Desert");
                    }
                    else if (detailTileProperty.Type == FieldTypes.Forest)
                    {
                        this._backdrop = Database.Textures[TextureNames.ForestBackdrop];
                        ArtGalleryPieces.CheckBackground("Forest");
                    }
                    else if (detailTileProperty.Type == FieldTypes.Grassland)
                    {
                        this._backdrop = Database.Textures[TextureNames.GrasslandBackdrop];
                        ArtGalleryPieces.CheckBackground("Grassland");
                    }
                    else if (detailTileProperty.Type == FieldTypes.Hills)
                    {
                        this._backdrop = Database.Textures[TextureNames.HillsBackdrop];
                        ArtGalleryPieces.CheckBackground("Hills");
                    }
                }

                // Both overlay rules need a detail tile whose type is Hills; the overlay type
                // alone never changes the backdrop.
                if (overlayTileProperty != null && detailTileProperty != null)
                {
                    if (detailTileProperty.Type == FieldTypes.Hills && overlayTileProperty.Type == FieldTypes.MineAdit)
                    {
                        this._backdrop = Database.Textures[TextureNames.MineAdit];
                        ArtGalleryPieces.CheckBackground("MineAdit");
                    }

                    if (detailTileProperty.Type == FieldTypes.Hills && overlayTileProperty.Type == FieldTypes.CaveEntrance)
                    {
                        this._backdrop = Database.Textures[TextureNames.CaveBackdrop];
                        ArtGalleryPieces.CheckBackground("Cave");
                    }
                }
            }
        }

        /// <summary>
        ///     Updates the screen.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        public override void Update(GameTime gameTime)
        {
            // Order matters within a frame. Controls update before the machines, so a button click
            // has already changed the player state when UpdateEnemy runs the machines. The HP and
            // MP bars are then synced, and the timers advance last.
            Database.Update(gameTime);
            this.CheckDebugInput();
            this.UpdateControls(gameTime);
            this.UpdateEnemy(gameTime);
            this.UpdatePlayer(gameTime);
            this.UpdateTimers(gameTime);
        }

        /// <summary>
        /// Checks the debug input.
        /// </summary>
        private void CheckDebugInput()
        {
            // Debug only: F5, or a touch inside _skipEncounterBounds, grants the rewards and jumps
            // straight to Win. RewardPlayer runs first so Win and DrawWin have gold, experience
            // and drops to show.
            if (Globals.IsDebug && this.Input.Keyboard.IsKeyPressed(Keys.F5))
            {
                this.RewardPlayer();
                this._playerMachine.SetState(this.Win);
            }

            if (Globals.IsDebug && this.Input.Keyboard.IsKeyPressed(Keys.F2))
            {
                // Debug only: F2 refills HP to MaxHP, and UpdatePlayer shows the new value on the
                // bar in the same frame.
                Globals.Player.HP = Globals.Player.MaxHP;
            }

            if (Globals.IsDebug && this.Input.Touch.IsPressed(this._skipEncounterBounds))
            {
                this.RewardPlayer();
                this._playerMachine.SetState(this.Win);
            }
        }

        /// <summary>
        /// Updates the controls.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        private void UpdateControls(GameTime gameTime)
        {
            // Updates only the controls registered in _controls, the base UI and action buttons.
            // Selection-only controls are updated by the state methods that own them.
            foreach (var control in this._controls)
            {
                control.Update(gameTime, this.Input);
            }
        }

        /// <summary>
        ///     Updates the enemy.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        private void UpdateEnemy(GameTime gameTime)
        {
            // During the slide-in both machines are frozen while _transitionY drops by 32 per
            // update. Starting from a virtual height of 1280, that takes 40 updates to reach 0.
            if (this._transitioning)
            {
                this._transitionY -= 32;

                if (this._transitionY <= 0)
                {
                    this._transitioning = false;
                    this._transitionY = 0;
                }
            }
            else
            {
                this._playerMachine.Update(gameTime);
                this._enemyMachine.Update(gameTime);
            }

            // The enemy object updates on every frame, including during the transition.
            this._enemy.Update(gameTime);

            // Live numbers update first, and dead ones are removed after the loop. Removing them
            // inside it would change the list while the Where is still enumerating it.
            foreach (var combatNumber in this._combatNumbers.Where(x => x.IsAlive))
            {
                combatNumber.Update(gameTime);
            }

            this._combatNumbers.RemoveAll(x => !x.IsAlive);
        }

        /// <summary>
        ///     Updates the player.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        private void UpdatePlayer(GameTime gameTime)
        {
            // Guarded against a null player; the bars keep their last values in that case.
            if (Globals.Player != null)
            {
                this._healthBar.Value = Globals.Player.HP;
                this._manaBar.Value = Globals.Player.MP;
            }
        }

        /// <summary>
        ///     Updates the timers.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        private void UpdateTimers(GameTime gameTime)
        {
            // Elapsed time is truncated to whole milliseconds. At about 16 ms per frame, a timer
            // at 0 reaches 3000 after roughly 188 frames.
            var amount = (int)gameTime.ElapsedGameTime.TotalMilliseconds;

            // Tests the value after this frame's increment. Once adding it reaches Maximum,
            // ToggleOff is called on all four action buttons; otherwise ToggleOn(true) is.
            // IsEnabled is set separately by the player states.
            if (this._timerBar.Value + amount >= this._timerBar.Maximum)
            {
                this._attackButton.ToggleOff();
                this._magicButton.ToggleOff();
                this._itemButton.ToggleOff();
                this._runButton.ToggleOff();
            }
            else
            {
                this._attackButton.ToggleOn(true);
                this._magicButton.ToggleOn(true);
                this._itemButton.ToggleOn(true);
                this._runButton.ToggleOn(true);
            }

            // Both bars advance by the same amount, so they stay in step until one of them is set
            // back to 0.
            this._timerBar.Value += amount;
            this._enemyTimerBar.Value += amount;
        }

        /// <summary>
        ///     Draws the screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Everything is drawn into the screen's RenderTarget, and Flush at the end hands it
            // on.
            GraphicsDevice.SetRenderTarget(this.RenderTarget);
            GraphicsDevice.Clear(Color.Black);

            // During the slide-in on outdoor maps, the map is drawn first, outside this screen's
            // SpriteBatch.Begin; cave and mine maps skip it.
            if (this._transitioning && !Globals.CurrentMap.IsCave && !Globals.CurrentMap.IsMine)
            {
                Globals.CurrentMap.Draw(gameTime, this.SpriteBatch);
            }

            // Immediate sort mode draws in call order, so the order of calls below sets the
            // layering. It runs stone background, zIndex 0 controls, backdrop and enemy, zIndex 1
            // controls, enemy name, combat numbers, attack swing, then any state overlay on top.
            this.SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            {
                this.DrawBackground();

                // While transitioning, only the stone background and the state overlays below are
                // drawn.
                if (!this._transitioning)
                {
                    this.DrawUserInterface(gameTime, 0);
                    this.DrawEnemyRegion(gameTime);
                    this.DrawUserInterface(gameTime, 1);
                    this.DrawText(gameTime);
                    this.DrawNumbers(gameTime);
                    this._attackAnimation.Draw(gameTime, this.SpriteBatch);
                }

                // Each check compares the current state with a state method of this screen, so the
                // overlay shown depends on exactly which method the player machine holds.
                if (this._playerMachine.GetState() == this.SelectMagic)
                {
                    this.DrawSelectMagic(gameTime);
                }

                if (this._playerMachine.GetState() == this.SelectItem)
                {
                    this.DrawSelectItem(gameTime);
                }

                if (this._playerMachine.GetState() == this.CastMagic)
                {
                    this.DrawMagic(gameTime);
                }

                if (this._playerMachine.GetState() == this.UseItem)
                {
                    this.DrawItem(gameTime);
                }

                if (this._playerMachine.GetState() == this.Win)
                {
                    this.DrawWin(gameTime);
                }

                if (this._playerMachine.GetState() == this.Lose)
                {
                    this.DrawDefeat(gameTime);
                }
            }

            this.SpriteBatch.End();
            this.Flush(gameTime);
        }

        /// <summary>
        /// Draws the background.
        /// </summary>
        private void DrawBackground()
        {
            // Tiles the stone texture across the full Width and Height, tinted with
            // GetTimeOfDayColor. The loops step by the tile size, so a partial last column or row
            // runs past the edge.
            var color = this.GetTimeOfDayColor();

            for (var y = 0; y < Height; y += this._stoneTile.Height)
            {
                for (var x = 0; x < Width; x += this._stoneTile.Width)
                {
                    this.SpriteBatch.Draw(this._stoneTile, new Vector2(x, y), color);
                }
            }
        }

        /// <summary>
        ///     Draws the enemy region.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        private void DrawEnemyRegion(GameTime gameTime)
        {
            // Opacity and scale are fixed at 1 here, so the enemy is always drawn at full size and
            // fully opaque.
            var opacity = 1f;
            var scale = 1f;
            // The destination centre is offset by half the texture, and the origin below is the
            // texture centre, so the top-left corner lands at (160, 160). For a texture 256 wide,
            // the centre x is 288 and the left edge is 160.
            var destination = new Rectangle(160 + this._enemy.Texture.Width / 2, 160 + this._enemy.Texture.Height / 2,
                                         (int)(this._enemy.Texture.Width * scale), (int)(this._enemy.Texture.Height * scale));
            var tint = Color.White;

            // The backdrop fills the rectangle at (96, 92), 576 by 558, drawn before the enemy so
            // the sprite sits on top.
            this.SpriteBatch.Draw(this._backdrop, new Rectangle(96, 160 - 68, 576, 576 - 18), Color.White);
            this.SpriteBatch.Draw(this._enemy.Texture, destination, null, tint.WithOpacity(opacity), 0, new Vector2(this._enemy.Texture.Width / 2f, this._enemy.Texture.Height / 2f), SpriteEffects.None, 0);
        }

        /// <summary>
        ///     Draws the user interface.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        /// <param name="zIndex">The depth of the controls.</param>
        private void DrawUserInterface(GameTime gameTime, int zIndex)
        {
            // Called twice per frame, with ZIndex 0 and then 1, so raised controls such as the
            // name panel sit above the enemy.
            foreach (var control in this._controls.Where(x => x.ZIndex == zIndex))
            {
                control.Draw(gameTime, this.SpriteBatch);
            }
        }

        /// <summary>
        ///     Draws the text.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        private void DrawText(GameTime gameTime)
        {
            // A name wider than 256 px in this font moves the panel to x 64 and widens it to 428.
            // LoadUserInterface recreates the panel each battle, so the change lasts only for this
            // enemy.
            var stringSize = this._font.MeasureString(this._enemy.Name);
            var maxNameWidth = 256f;

            if (stringSize.X > maxNameWidth)
            {
                this._enemyNamePanel.Position = new Vector2(64, 16);
                this._enemyNamePanel.Size = new Vector2(428, 64);
            }

            // Drawn twice for a drop shadow. The black copy at y 24 sits 2 px right of and 2 px
            // below the white copy at y 22.
            this.SpriteBatch.DrawStringCentered(this._font, this._enemy.Name, new Vector2(2, 25 - 1), Color.Black.WithOpacity(.75f));
            this.SpriteBatch.DrawStringCentered(this._font, this._enemy.Name, new Vector2(0, 25 - 3), Color.White);
        }

        /// <summary>
        ///     Draws the numbers.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        private void DrawNumbers(GameTime gameTime)
        {
            foreach (var combatNumber in this._combatNumbers.Where(x => x.IsAlive))
            {
                combatNumber.Draw(gameTime, this.SpriteBatch);
            }
        }

        /// <summary>
        /// Draws the select magic screen.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        private void DrawSelectMagic(GameTime gameTime)
        {
            // Dims the whole virtual screen with 75 percent black by stretching the one-pixel
            // texture, then draws the list on top.
            this.SpriteBatch.Draw(this._onePixel, new Rectangle(0, 0, Globals.VirtualWidth, Globals.VirtualHeight), Color.Black.WithOpacity(.75f));
            this._cancelMagicButton.Draw(gameTime, this.SpriteBatch);
            this.DrawMagicList(gameTime);
        }

        /// <summary>
        /// Draws the select item screen.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        private void DrawSelectItem(GameTime gameTime)
        {
            this.SpriteBatch.Draw(this._onePixel, new Rectangle(0, 0, Globals.VirtualWidth, Globals.VirtualHeight), Color.Black.WithOpacity(.75f));
            this._cancelItemButton.Draw(gameTime, this.SpriteBatch);
            this.DrawItemList(gameTime);
        }

        /// <summary>
        ///     Draws the win overlay.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        private void DrawWin(GameTime gameTime)
        {
            // The win overlay has two pages. The results page shows until Win sets _showLevelUp
            // from input after a level-up, and the level-up page shows after that.
            if (!this._showLevelUp)
            {
                this._resultPanel.Draw(gameTime, this.SpriteBatch);
                // The victory image is centred horizontally with its vertical centre on y 788,
                // straddling the top edge of the result panel.
                var victoryX = (Globals.VirtualWidth / 2) - (this._victory.Width / 2);
                var victoryY = 788;
                this.SpriteBatch.Draw(this._victory, new Vector2(victoryX, victoryY - (this._victory.Height / 2)), Color.White);
                // Messages start 32 px inside the result panel's left edge. With a virtual width
                // of 768 and a panel 640 wide, that gives 384 - 320 + 32 = 96.
                var messageX = (Globals.VirtualWidth / 2) - (this._resultPanel.Width / 2) + 32;
                var messageY = 876;
                this.SpriteBatch.DrawStringWithShadow(this._tinyFont, string.Format("You found {0} gold.", this._goldGained), new Vector2(messageX, messageY), Color.White, Color.Black);
                messageY += 48;
                this.SpriteBatch.DrawStringWithShadow(this._tinyFont, $"You gained {this._experienceGained} experience.", new Vector2(messageX, messageY), Color.White, Color.Black);
                // Each drop found adds two lines, 48 px apart. RewardPlayer picks one drop per
                // call, so a single drop puts its lines at y 972 and 1020 after the gold and
                // experience lines.
                if (this._itemDropped != null)
                {
                    messageY += 48;
                    this.SpriteBatch.DrawStringWithShadow(this._tinyFont, "You found", new Vector2(messageX, messageY), Color.White, Color.Black);
                    messageY += 48;
                    this.SpriteBatch.DrawStringWithShadow(this._tinyFont, this._itemDropped.Name + ".", new Vector2(messageX, messageY), Color.Cyan, Color.Black);
                }

                if (this._weaponDropped != null)
                {
                    messageY += 48;
                    this.SpriteBatch.DrawStringWithShadow(this._tinyFont, "You found", new Vector2(messageX, messageY), Color.White, Color.Black);
                    messageY += 48;
                    this.SpriteBatch.DrawStringWithShadow(this._tinyFont, this._weaponDropped.Name + ".", new Vector2(messageX, messageY), Color.Cyan, Color.Black);
                }

                if (this._armorDropped != null)
                {
                    messageY += 48;
                    this.SpriteBatch.DrawStringWithShadow(this._tinyFont, "You found", new Vector2(messageX, messageY), Color.White, Color.Black);
                    messageY += 48;
                    this.SpriteBatch.DrawStringWithShadow(this._tinyFont, this._armorDropped.Name + ".", new Vector2(messageX, messageY), Color.Cyan, Color.Black);
                }

                if (this._shieldDropped != null)
                {
                    messageY += 48;
                    this.SpriteBatch.DrawStringWithShadow(this._tinyFont, "You found", new Vector2(messageX, messageY), Color.White, Color.Black);
                    messageY += 48;
                    this.SpriteBatch.DrawStringWithShadow(this._tinyFont, this._shieldDropped.Name + ".", new Vector2(messageX, messageY), Color.Cyan, Color.Black);
                }

                // The sparkle appears only when RewardPlayer's drop roll succeeded.
                if (this._chestDropped)
                {
                    this._sparkle.Draw(gameTime, this.SpriteBatch);
                }
            }
            else
            {
                this.DrawLevelUp(gameTime);
            }
        }

        /// <summary>
        /// Draws the level up overlay.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        private void DrawLevelUp(GameTime gameTime)
        {
            // Unlike the victory page, the message x is taken from the level-up image width plus
            // 40 rather than from the panel width.
            this._resultPanel.Draw(gameTime, this.SpriteBatch);
            var levelUpX = (Globals.VirtualWidth / 2) - (this._levelUp.Width / 2);
            var levelUpY = 780;
            this.SpriteBatch.Draw(this._levelUp, new Vector2(levelUpX, levelUpY - (this._levelUp.Height / 2)), Color.White);
            var messageX = (Globals.VirtualWidth / 2) - (this._levelUp.Width / 2) + 40;
            var messageY = 876;
            this.SpriteBatch.DrawStringWithShadow(this._tinyFont, "You have gained a level!", new Vector2(messageX, messageY), Color.White, Color.Black);
            messageY += 48;
            this.SpriteBatch.DrawStringWithShadow(this._tinyFont, $"Your Attack increased {this._levelUpResult.AttackGained}.", new Vector2(messageX, messageY), Color.White, Color.Black);
            messageY += 48;
            this.SpriteBatch.DrawStringWithShadow(this._tinyFont, $"Your Defense increased {this._levelUpResult.DefenseGained}.", new Vector2(messageX, messageY), Color.White, Color.Black);
            messageY += 48;
            this.SpriteBatch.DrawStringWithShadow(this._tinyFont, $"Your HP increased {this._levelUpResult.HPGained}.", new Vector2(messageX, messageY), Color.White, Color.Black);
            messageY += 48;
            this.SpriteBatch.DrawStringWithShadow(this._tinyFont, $"Your MP increased {this._levelUpResult.MPGained}.", new Vector2(messageX, messageY), Color.White, Color.Black);
            messageY += 48;

            // The spell line is optional and uses the next free row, y 1116 after the five lines
            // above.
            if (this._levelUpResult.SpellLearned != null)
            {
                this.SpriteBatch.DrawStringWithShadow(this._tinyFont, $"You learned the " + this._levelUpResult.SpellLearned.Name + " spell.", new Vector2(messageX, messageY), Color.White, Color.Black);
            }
        }

        /// <summary>
        ///     Draws the defeat overlay.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        private void DrawDefeat(GameTime gameTime)
        {
            this._resultPanel.Draw(gameTime, this.SpriteBatch);
            var defeatX = (Globals.VirtualWidth / 2) - (this._defeat.Width / 2);
            var defeatY = 780;
            this.SpriteBatch.Draw(this._defeat, new Vector2(defeatX, defeatY - (this._defeat.Height / 2)), Color.White);
            var messageX = (Globals.VirtualWidth / 2) - (this._resultPanel.Width / 2) + 40;
            var messageY = 876;
            this.SpriteBatch.DrawStringWithShadow(this._tinyFont, "You have suffered", new Vector2(messageX, messageY), Color.White, Color.Black);
            // The article comes from the first letter of the enemy name, lowercased, so "Orc"
            // gives "an" and "Goblin" gives "a".
            var article = "a";

            switch (this._enemy.Name.ToLower().First())
            {
                case 'a':
                case 'e':
                case 'i':
                case 'o':
                case 'u':
                    article = "an";
                    break;
            }

            messageY += 48;
            this.SpriteBatch.DrawStringWithShadow(this._tinyFont, "defeat from " + article, new Vector2(messageX, messageY), Color.White, Color.Black);
            messageY += 48;
            this.SpriteBatch.DrawStringWithShadow(this._tinyFont, $"{this._enemy.Name ?? "MONSTERHANDLING"}", new Vector2(messageX, messageY), Color.Red, Color.Black);
        }

        /// <summary>
        ///     Draws the magic list.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        private void DrawMagicList(GameTime gameTime)
        {
            var spritesheet = Database.Icons.Texture;
            var font = this._smallFont;
            var iconX = 120;
            var iconY = 96;
            var height = 72;
            this._selectPanel.Draw(gameTime, this.SpriteBatch);
            // Paging skips whole pages of combat spells. On page 2 with 7 per page, the first 14
            // are skipped and up to 7 are shown, in rows at y 96 + 72k that line up with
            // _itemBounds.
            var skip = this._currentPage * this._itemsPerPage;

            foreach (var spell in Globals.Player.Spells.Where(z => z.IsCombat).Skip(skip).Take(this._itemsPerPage))
            {
                // The list holds only combat spells, so a spell ends up red when it is combat-only
                // and blue when it is also a field spell.
                var color = Color.Black;

                if (spell.IsField)
                {
                    color = Color.Green;
                }

                if (spell.IsCombat)
                {
                    color = Color.Red;
                }

                if (spell.IsField && spell.IsCombat)
                {
                    color = Color.Blue;
                }

                // Each icon is cut from the shared Database.Icons sheet and drawn 48 by 48 at x
                // 120; the name starts 64 px to the right.
                var backgroundIconSource = Database.Icons[spell.Icon];
                var backgroundIconDestination = new Rectangle(iconX, iconY + 2, 48, 48);
                this.SpriteBatch.Draw(spritesheet, backgroundIconDestination, backgroundIconSource, Color.White);
                this.SpriteBatch.DrawStringWithShadow(font, spell.Name, new Vector2(iconX + 64, iconY), color, Color.Black);
                iconY += height;
            }

            this._cancelMagicButton.Draw(gameTime, this.SpriteBatch);
            this._lastPageButton.Draw(gameTime, this.SpriteBatch);
            this._nextPageButton.Draw(gameTime, this.SpriteBatch);
        }

        /// <summary>
        ///     Draws the item list.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        private void DrawItemList(GameTime gameTime)
        {
            var spritesheet = Database.Icons.Texture;
            var font = this._smallFont;
            var iconX = 120;
            var iconY = 96;
            var height = 72;
            this._selectPanel.Draw(gameTime, this.SpriteBatch);
            var skip = this._currentPage * this._itemsPerPage;

            // Uses the same CanUseInCombat filter and paging as SelectItem(int), so a tapped row
            // index picks the item drawn on that row.
            foreach (var item in Globals.Player.Items.Where(z => z.CanUseInCombat).Skip(skip).Take(this._itemsPerPage))
            {
                var backgroundIconSource = Database.Icons[item.Icon];
                var backgroundIconDestination = new Rectangle(iconX, iconY + 2, 48, 48);
                this.SpriteBatch.Draw(spritesheet, backgroundIconDestination, backgroundIconSource, Color.White);
                this.SpriteBatch.DrawStringWithShadow(font, item.Name, new Vector2(iconX + 64, iconY), Color.White, Color.Black);
                iconY += height;
            }

            this._cancelItemButton.Draw(gameTime, this.SpriteBatch);
            this._lastPageButton.Draw(gameTime, this.SpriteBatch);
            this._nextPageButton.Draw(gameTime, this.SpriteBatch);
        }

        /// <summary>
        /// Draws the cast magic stuff.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        private void DrawMagic(GameTime gameTime)
        {
            if (this._spellResult == null)
            {
                this._playerMachine.SetState(this.Idle);
            }

            // Draws the animation held by the spell result that SelectSpell stored.
            this._spellResult.SpellCasted.Draw(gameTime, this.SpriteBatch);
        }

        /// <summary>
        /// Draws the use item stuff.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        private void DrawItem(GameTime gameTime)
        {
            if (this._itemResult == null)
            {
                this._playerMachine.SetState(this.Idle);
            }

            // Draws the animation held by the item result that SelectItem stored.
            this._itemResult.ItemUsed.Draw(gameTime, this.SpriteBatch);
        }

        /// <summary>
        ///     Resets the screen.
        /// </summary>
        private void Reset()
        {
            this._combatNumbers = new List<CombatNumber>();
            this._spellsAvailable = new List<string>();
            this._itemsAvailable = new List<string>();
            this._enemy = null;
            this._isForced = false;
            // Starts the slide-in: UpdateEnemy counts _transitionY down from the full virtual
            // height and holds the machines until it reaches 0.
            this._transitioning = true;
            this._transitionY = Globals.VirtualHeight;
            this._enemyDamage = string.Empty;
            this._playerDamage = string.Empty;
            this._leveledUp = false;
            this._showLevelUp = false;
            this._chestDropped = false;
            this._itemDropped = null;
            this._armorDropped = null;
            this._shieldDropped = null;
            this._weaponDropped = null;
            this._attackAnimationDelay = 0;
            // One swing animation per battle, drawn at (192, 170) on every frame once the
            // transition ends.
            this._attackAnimation = new FrameAnimation
                                   {
                                       Position = new Vector2(192, 170)
                                   };

            // The equipped weapon's name picks the frames: "Fist" gets the fist frames and any
            // other name gets the sword frames. The four frames last 50 + 150 + 50 + 50 = 300 ms.
            // The last frame's callback stops and resets the animation, so each Play in
            // PlayerAttack runs the swing once.
            if (Globals.Player.WeaponEquipped.Name == "Fist")
            {
                this._attackAnimation.AddFrame(Database.Textures[TextureNames.Fist1], 50.0);
                this._attackAnimation.AddFrame(Database.Textures[TextureNames.Fist2], 150.0);
                this._attackAnimation.AddFrame(Database.Textures[TextureNames.Fist1], 50.0);
                this._attackAnimation.AddFrame(Database.Textures[TextureNames.OnePixel], 50.0, (animation) =>
                                                                                               {
                                                                                                   animation.Stop();
                                                                                                   animation.Reset();
                                                                                               });
            }
            else
            {
                this._attackAnimation.AddFrame(Database.Textures[TextureNames.Sword1], 50.0);
                this._attackAnimation.AddFrame(Database.Textures[TextureNames.Sword2], 150.0);
                this._attackAnimation.AddFrame(Database.Textures[TextureNames.Sword1], 50.0);
                this._attackAnimation.AddFrame(Database.Textures[TextureNames.OnePixel], 50.0, (animation) =>
                                                                                                {
                                                                                                    animation.Stop();
                                                                                                    animation.Reset();
                                                                                                });
            }
        }

        /// <summary>
        ///     Gets the encounters for the current map layer.
        /// </summary>
        /// <returns>EncounterList.</returns>
        private EncounterList GetEncounters()
        {
            // A map without an "Encounters" layer, or a tile value outside Database.EncounterList,
            // falls back to a new EncounterList(192) instead of failing.
            if (Globals.CurrentMap.Layers.All(x => x.Name != "Encounters"))
            {
                return new EncounterList(192);
            }

            var position = Globals.Player.Position;
            // The All check above guarantees at least one layer with this name, so Single here can
            // only fail if the name appears twice.
            var encounter = Globals.CurrentMap.Layers.Single(x => x.Name == "Encounters").Data[(int)position.X, (int)position.Y];

            if (encounter >= Database.EncounterList.Count || encounter < 0)
            {
                return new EncounterList(192);
            }

            return Database.EncounterList[encounter];
        }

        /// <summary>
        ///     Rewards the player.
        /// </summary>
        private void RewardPlayer()
        {
            // Experience is drawn from 75 to 150 percent of the enemy's, upper bound exclusive. An
            // enemy worth 100 gives Random.Next(75, 150), so 75 to 149. An enemy worth 0 gives
            // Next(0, 0), which returns 0.
            var from = this._enemy.Experience - (this._enemy.Experience * 0.25);
            var to = this._enemy.Experience + (this._enemy.Experience * 0.5);
            this._experienceGained = Globals.Random.Next((int)from, (int)to);
            // Gold is drawn from half to just under the full amount: 40 gold gives 20 to 39, and 0
            // gold gives 0.
            this._goldGained = Globals.Random.Next(this._enemy.Gold / 2, this._enemy.Gold);
            Globals.Player.Experience += this._experienceGained;
            Globals.Player.Gold += this._goldGained;

            // The new experience total is compared with the threshold for the current level. At
            // most one LevelUp happens per reward, and its result feeds DrawLevelUp.
            if (Globals.Player.Experience >= Database.Experience[Globals.Player.Level])
            {
                this._leveledUp = true;
                this._levelUpResult = Globals.Player.LevelUp();
            }

            // Either way the battle song stops, and the overworld song (loop flag true) is queued
            // together with a one-shot jingle. The jingle is the victory fanfare, or the level-up
            // tune after a level gain.
            if (this._leveledUp == false)
            {
                Database.AudioManager.StopSong();
                Database.AudioManager.QueueSong(SongNames.Music.OverworldProcia, true);
                Database.AudioManager.QueueSong(SongNames.Music.VictoryFanfare, false);
                Database.AudioManager.PlayQueue();
            }
            else
            {
                Database.AudioManager.StopSong();
                Database.AudioManager.QueueSong(SongNames.Music.OverworldProcia, true);
                Database.AudioManager.QueueSong(SongNames.Music.LevelUp, false);
                Database.AudioManager.PlayQueue();
            }

            var drops = this._enemy.Drops;

            // Drops maps each droppable object to its odds. One key is chosen at random, then a
            // D100 roll of at least 100 - odds grants it; with odds 30, a roll of 70 or more
            // succeeds.
            if (drops.Count > 0)
            {
                var drop = drops.Keys.ToList()[Globals.Random.Next(0, drops.Count)];
                var odds = drops[drop];

                if (Globals.Dice.Roll(Dice.D100) >= 100 - odds)
                {
                    // The category is decided by the drop's direct base class, so a drop class
                    // must derive directly from Armor, Weapon, Shield or Item to be granted. A
                    // clone is stored and added to the inventory rather than the drop table's own
                    // object.
                    if (drop.GetType().BaseType == typeof(Armor))
                    {
                        var currentDrop = (Armor)drop;
                        this._armorDropped = currentDrop.Clone<Armor>();
                        Globals.Player.Armor.Add(this._armorDropped);
                    }

                    if (drop.GetType().BaseType == typeof(Weapon))
                    {
                        var currentDrop = (Weapon)drop;
                        this._weaponDropped = currentDrop.Clone<Weapon>();
                        Globals.Player.Weapons.Add(this._weaponDropped);
                    }

                    if (drop.GetType().BaseType == typeof(Shield))
                    {
                        var currentDrop = (Shield)drop;

                        // A player who already has the sigil shield is not given a WoodenShield
                        // drop; any other shield is still granted.
                        if (!Globals.Player.HasSigilShield)
                        {
                            this._shieldDropped = currentDrop.Clone<Shield>();
                            Globals.Player.Shields.Add(this._shieldDropped);
                        }
                        else
                        {
                            if (currentDrop.Id != ShieldNames.WoodenShield)
                            {
                                this._shieldDropped = currentDrop.Clone<Shield>();
                                Globals.Player.Shields.Add(this._shieldDropped);
                            }
                        }
                    }

                    if (drop.GetType().BaseType == typeof(Item))
                    {
                        var currentDrop = (Item)drop;
                        this._itemDropped = currentDrop.Clone<Item>();
                        Globals.Player.Items.Add(this._itemDropped);
                    }

                    // Set whenever the roll succeeds, even if the shield rule granted nothing. The
                    // flag drives the sparkle in Win and DrawWin.
                    this._chestDropped = true;
                }
            }
        }

        /// <summary>
        ///     Selects the spell by index.
        /// </summary>
        /// <param name="index">The index.</param>
        private void SelectSpell(int index)
        {
            // The index is a row within the current page. It uses the same filter and paging as
            // DrawMagicList, so row i is the spell drawn on that row.
            var skip = this._currentPage * this._itemsPerPage;
            var spells = Globals.Player.Spells.Where(x => x.IsCombat).Skip(skip).Take(this._itemsPerPage).ToList();

            // An empty page or a tap on a blank row returns without a state change. The caller has
            // already set the timer bar to 0, though, so the wait starts over.
            if (spells.Count == 0 || index >= spells.Count)
            {
                return;
            }

            var spell = spells[index];

            if (spell.IsCombat)
            {
                // Without enough MP, the screen shakes, the invalid sound plays and the state
                // stays SelectMagic, so the player can pick again.
                if (Globals.Player.MP >= spell.Cost)
                {
                    // Offensive spells target the enemy and show AmountDamaged over it in the
                    // gradient font. SelfOnly spells target the player and show AmountHealed in
                    // light blue.
                    if (!spell.SelfOnly)
                    {
                        this._spellResult = spell.Use(Globals.Player, this._enemy);
                        this._combatNumbers.Add(new CombatNumber
                                                {
                                                    IsEnemy = true,
                                                    Value = this._spellResult.AmountDamaged.ToString(),
                                                    Font = this._gradientFont
                                                });
                    }
                    else
                    {
                        this._spellResult = spell.Use(Globals.Player, Globals.Player);
                        this._combatNumbers.Add(new CombatNumber
                                                {
                                                    IsPlayer = true,
                                                    Value = this._spellResult.AmountHealed.ToString(),
                                                    Font = this._font,
                                                    Color = Color.LightBlue
                                                });
                    }
                }
                else
                {
                    this.Shake();
                    Database.AudioManager.PlaySoundEffect(SoundEffectNames.Invalid);
                    return;
                }
            }

            // Stats are refreshed after the cast. CastMagic then plays the spell animation before
            // returning to Idle.
            Globals.Player.UpdateStats();
            this._playerMachine.SetState(this.CastMagic);
        }

        /// <summary>
        /// Selects the item by index.
        /// </summary>
        /// <param name="index">The index.</param>
        private void SelectItem(int index)
        {
            var skip = this._currentPage * this._itemsPerPage;
            var items = Globals.Player.Items.Where(x => x.CanUseInCombat).Skip(skip).Take(this._itemsPerPage).ToList();

            if (items.Count == 0 || index >= items.Count)
            {
                return;
            }

            // Uses the same filter and paging as DrawItemList, so the index picks the item drawn
            // on that row.
            var item = items[index];

            if (item.CanUseInCombat)
            {
                this._itemResult = item.Use(Globals.Player);
                // The used item is taken out of the inventory, so the next OnItemClick recounts
                // the pages without it.
                Globals.Player.Items.Remove(item);
            }

            Globals.Player.UpdateStats();
            this._playerMachine.SetState(this.UseItem);
        }

        /// <summary>
        ///     Idles the player.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        private void Idle(GameTime gameTime)
        {
            // The swing animation keeps updating in every state, so a swing started in
            // PlayerAttack finishes while the machine is back in Idle.
            this._attackAnimation.Update(gameTime);
            this._attackButton.IsEnabled = false;
            this._magicButton.IsEnabled = false;
            this._itemButton.IsEnabled = false;
            this._runButton.IsEnabled = false;
            // Keeping this at 0 while idle means Win and Lose count their result delay from the
            // moment they are entered.
            this._idleDelayElapsed = 0;
            
            // Catches an enemy killed by something other than a basic attack, such as a damaging
            // spell, since PlayerAttack handles its own kills.
            if (this._enemy.HP <= 0)
            {
                this.RewardPlayer();
                this._playerMachine.SetState(this.Win);
                return;
            }

            // The buttons are switched off above on every idle update and back on only here, so
            // they are enabled exactly while the timer bar is full.
            if (!this._timerBar.IsFull)
            {
                return;
            }

            this._attackButton.IsEnabled = true;
            this._magicButton.IsEnabled = true;
            this._itemButton.IsEnabled = true;
            this._runButton.IsEnabled = true;
        }

        /// <summary>
        ///     Attack the enemy.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        private void PlayerAttack(GameTime gameTime)
        {
            // A one-shot state: it resolves a single attack and always leaves for Idle or Win in
            // the same update.
            this._attackButton.IsEnabled = false;
            this._magicButton.IsEnabled = false;
            this._itemButton.IsEnabled = false;
            this._runButton.IsEnabled = false;
            this._attackAnimation.Play();
            this._attackAnimation.Update(gameTime);
            var player = Globals.Player;
            this._timerBar.Value = 0;
            this._damageElapsed = 0;
            // A hit needs d20 + Attack to reach the enemy's Defense; with Attack 5 against Defense
            // 18, a roll of 13 or more hits. Damage is Random.Next(1, Attack), so Attack 5 deals 1
            // to 4 and Attack 1 deals 1.
            var hit = Globals.RollD20() + player.Attack >= this._enemy.Defense;
            var amount = 0;

            if (hit)
            {
                amount = Globals.Random.Next(1, player.Attack);
            }

            // Subtracting 0 on a miss leaves HP unchanged; "Miss" is shown whenever the amount is
            // 0.
            this._enemy.HP -= amount;
            this._enemyDamage = amount <= 0 ? "Miss" : $"{amount}";
            // Player hits float over the enemy for 2000 ms, compared with 5000 ms for enemy hits
            // on the player.
            this._combatNumbers.Add(new CombatNumber
                                    {
                                        IsEnemy = true,
                                        Value = this._enemyDamage,
                                        Font = this._gradientFont,
                                        Lifespan = 2000
                                    });

            if (this._enemyDamage == "Miss")
            {
                Globals.Player.PlaySoundMiss();
            }
            else
            {
                Globals.Player.PlaySoundAttack();
                this._enemy.PlaySoundGotHit();
            }

            // A killing blow plays the death sound and grants rewards before entering Win.
            // Otherwise the screen shakes only when damage was dealt.
            if (this._enemy.HP <= 0)
            {
                this._enemy.PlaySoundDie();
                this.RewardPlayer();
                this._playerMachine.SetState(this.Win);
            }
            else
            {
                if (amount > 0)
                {
                    this.Shake();
                }

                this._playerMachine.SetState(this.Idle);
            }
        }

        /// <summary>
        ///     Wins the battle.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        private void Win(GameTime gameTime)
        {
            this._attackAnimation.Update(gameTime);
            this._attackButton.IsEnabled = false;
            this._magicButton.IsEnabled = false;
            this._itemButton.IsEnabled = false;
            this._runButton.IsEnabled = false;
            // Hiding the action buttons leaves the result panel as the only thing in that area.
            this._attackButton.Hide();
            this._magicButton.Hide();
            this._itemButton.Hide();
            this._runButton.Hide();

            // With gore off, the fade opacity goes from 1 toward 0 over 2000 ms of the Win state;
            // after 500 ms it is 0.75.
            if (Globals.Gore == false)
            {
                this._fadeDelay += gameTime.ElapsedGameTime.TotalMilliseconds;
                this._fadeOpacity = MathHelper.Lerp(1f, 0, (float)(this._fadeDelay / 2000d));
            }

            if (this._chestDropped)
            {
                this._sparkle.Update(gameTime);
            }

            // Input is ignored until _resultDelay (1000 ms) has passed in this state.
            this._idleDelayElapsed += gameTime.ElapsedGameTime.TotalMilliseconds;

            if (this._idleDelayElapsed < this._resultDelay)
            {
                return;
            }

            var windowBounds = new Rectangle(0, 0, Globals.VirtualWidth, Globals.VirtualHeight);

            // After a level-up, the first touch, left click or Space switches to the level-up
            // page. The next one, handled in the else branch, leaves the screen.
            if (this._leveledUp && this._showLevelUp == false)
            {
                if (this.Input.Touch.IsPressed())
                {
                    this._showLevelUp = true;
                }

                if (this.Input.Mouse.IsPressed(MouseButtons.Left, windowBounds))
                {
                    this._showLevelUp = true;
                }

                if (this.Input.Keyboard.IsKeyPressed(Keys.Space))
                {
                    this._showLevelUp = true;
                }
            }
            else
            {
                // Autosave is called before the dismiss input is checked.
                Globals.Autosave();

                // A touch, a left click anywhere on the virtual screen, or Space returns to
                // gameplay. For forced encounters, ForcedEncounterComplete is invoked with the
                // screen that is now active.
                if (this.Input.Touch.IsPressed())
                {
                    ScreenManager.ChangeScreen(ScreenNames.Gameplay);
                    var next = ScreenManager.ActiveScreen;

                    if (this._isForced)
                    {
                        Globals.ForcedEncounterComplete?.Invoke(next);
                    }
                }

                if (this.Input.Mouse.IsPressed(MouseButtons.Left, windowBounds))
                {
                    ScreenManager.ChangeScreen(ScreenNames.Gameplay);
                    var next = ScreenManager.ActiveScreen;

                    if (this._isForced)
                    {
                        Globals.ForcedEncounterComplete?.Invoke(next);
                    }
                }

                if (this.Input.Keyboard.IsKeyPressed(Keys.Space))
                {
                    ScreenManager.ChangeScreen(ScreenNames.Gameplay);
                    var next = ScreenManager.ActiveScreen;

                    if (this._isForced)
                    {
                        Globals.ForcedEncounterComplete?.Invoke(next);
                    }
                }
            }
        }

        /// <summary>
        ///     Loses the battle.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        private void Lose(GameTime gameTime)
        {
            this._attackAnimation.Update(gameTime);
            this._attackButton.IsEnabled = false;
            this._magicButton.IsEnabled = false;
            this._itemButton.IsEnabled = false;
            this._runButton.IsEnabled = false;
            this._attackButton.Hide();
            this._magicButton.Hide();
            this._itemButton.Hide();
            this._runButton.Hide();
            // Defeat uses the same 1000 ms delay as Win before reacting to input. EnemyAttack sets
            // the counter to 0 when entering this state.
            this._idleDelayElapsed += gameTime.ElapsedGameTime.TotalMilliseconds;

            if (this._idleDelayElapsed < this._resultDelay)
            {
                return;
            }

            var windowBounds = new Rectangle(0, 0, Globals.VirtualWidth, Globals.VirtualHeight);

            // A touch, a left click or Space after a defeat goes to the title screen rather than
            // back to gameplay.
            if (this.Input.Touch.IsPressed())
            {
                ScreenManager.ChangeScreen(ScreenNames.Title);
            }

            if (this.Input.Mouse.IsPressed(MouseButtons.Left, windowBounds))
            {
                ScreenManager.ChangeScreen(ScreenNames.Title);
            }

            if (this.Input.Keyboard.IsKeyPressed(Keys.Space))
            {
                ScreenManager.ChangeScreen(ScreenNames.Title);
            }
        }

        /// <summary>
        ///     Selects a magic type to attack with.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        private void SelectMagic(GameTime gameTime)
        {
            this._attackAnimation.Update(gameTime);
            this._attackButton.IsEnabled = false;
            this._magicButton.IsEnabled = false;
            this._itemButton.IsEnabled = false;
            this._runButton.IsEnabled = false;
            // Cleared on every update of this state.
            this._spellsAvailable.Clear();
            // These controls are not in _controls, so this state updates them itself. The page
            // buttons change _currentPage, which DrawMagicList and SelectSpell both read.
            this._cancelMagicButton.Update(gameTime, this.Input);
            this._lastPageButton.Update(gameTime, this.Input);
            this._nextPageButton.Update(gameTime, this.Input);

            // Lifting a touch inside row i sets the timer bar to 0 and tries to cast the spell on
            // that row of the current page.
            for (var i = 0; i < this._itemBounds.Count; i += 1)
            {
                var bounds = this._itemBounds[i];

                if (this.Input.Touch.IsReleased(bounds))
                {
                    this._timerBar.Value = 0;
                    this.SelectSpell(i);
                }
            }
        }

        /// <summary>
        ///     Selects an item to use in battle.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        private void SelectItem(GameTime gameTime)
        {
            this._attackAnimation.Update(gameTime);
            this._attackButton.IsEnabled = false;
            this._magicButton.IsEnabled = false;
            this._itemButton.IsEnabled = false;
            this._runButton.IsEnabled = false;
            this._itemsAvailable.Clear();
            // Same pattern as SelectMagic, using the item cancel button and SelectItem(int).
            this._cancelItemButton.Update(gameTime, this.Input);
            this._lastPageButton.Update(gameTime, this.Input);
            this._nextPageButton.Update(gameTime, this.Input);

            for (var i = 0; i < this._itemBounds.Count; i += 1)
            {
                var bounds = this._itemBounds[i];

                if (this.Input.Touch.IsReleased(bounds))
                {
                    this._timerBar.Value = 0;
                    this.SelectItem(i);
                }
            }
        }

        /// <summary>
        ///     Casts a spell.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        private void CastMagic(GameTime gameTime)
        {
            this._attackAnimation.Update(gameTime);
            this._attackButton.IsEnabled = false;
            this._magicButton.IsEnabled = false;
            this._itemButton.IsEnabled = false;
            this._runButton.IsEnabled = false;

            if (this._spellResult == null)
            {
                this._playerMachine.SetState(this.Idle);
            }

            // Advances the spell's own animation and stays in this state until it reports
            // completion.
            this._spellResult.SpellCasted.Update(gameTime);

            if (this._spellResult.SpellCasted.AnimationComplete)
            {
                this._playerMachine.SetState(this.Idle);
            }
        }

        /// <summary>
        ///     Uses the item.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        private void UseItem(GameTime gameTime)
        {
            this._attackAnimation.Update(gameTime);
            this._attackButton.IsEnabled = false;
            this._magicButton.IsEnabled = false;
            this._itemButton.IsEnabled = false;
            this._runButton.IsEnabled = false;

            if (this._itemResult == null)
            {
                this._playerMachine.SetState(this.Idle);
            }

            // Advances the item's animation and stays in this state until it reports completion.
            this._itemResult.ItemUsed.Update(gameTime);

            if (this._itemResult.ItemUsed.AnimationComplete)
            {
                this._playerMachine.SetState(this.Idle);
            }
        }

        /// <summary>
        ///     Attempts to run away.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        private void TryToRun(GameTime gameTime)
        {
            this._attackAnimation.Update(gameTime);
            this._attackButton.IsEnabled = false;
            this._magicButton.IsEnabled = false;
            this._itemButton.IsEnabled = false;
            this._runButton.IsEnabled = false;
            // Escape uses a D100 roll. When the player's HP is above the enemy's, 25 to 75
            // inclusive succeeds (51 values); otherwise only 25 to 55 does (31 values).
            var check = Globals.RollD100();

            if (Globals.Player.HP > this._enemy.HP)
            {
                if (check >= 25 && check <= 75)
                {
                    Database.AudioManager.PlaySoundEffect(SoundEffectNames.RunAway);
                    // A successful escape leaves straight for gameplay, with no rewards and no
                    // ForcedEncounterComplete call.
                    ScreenManager.ChangeScreen(ScreenNames.Gameplay);
                    return;
                }
            }
            else
            {
                if (check >= 25 && check <= 55)
                {
                    Database.AudioManager.PlaySoundEffect(SoundEffectNames.RunAway);
                    ScreenManager.ChangeScreen(ScreenNames.Gameplay);
                    return;
                }
            }

            // A failed escape costs the turn: the timer bar restarts from 0 and the machine goes
            // back to Idle.
            this._damageElapsed = 0;
            this._timerBar.Value = 0;
            Database.AudioManager.PlaySoundEffect(SoundEffectNames.RunAwayFail);
            this._playerMachine.SetState(this.Idle);
        }

        /// <summary>
        ///     Enemy idles.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        private void EnemyIdle(GameTime gameTime)
        {
            // The enemy stops acting once the player machine holds Win or Lose. Each enemy state
            // begins with these two checks.
            if (this._playerMachine.GetState() == this.Win)
            {
                return;
            }

            if (this._playerMachine.GetState() == this.Lose)
            {
                return;
            }

            this._enemy.UpdateAttack(gameTime);
            
            // The enemy moves to its warning only when its own timer is full and it still has HP
            // left.
            if (!this._enemyTimerBar.IsFull)
            {
                return;
            }

            if (this._enemy.HP <= 0)
            {
                return;
            }

            this._enemyMachine.SetState(this.EnemyWarn);
        }

        /// <summary>
        ///     Enemy warning state.
        /// </summary>
        /// <param name="gameTime">Holds information about the game's timing values.</param>
        private void EnemyWarn(GameTime gameTime)
        {
            if (this._playerMachine.GetState() == this.Win)
            {
                return;
            }

            if (this._playerMachine.GetState() == this.Lose)
            {
                return;
            }

            this._enemy.UpdateAttack(gameTime);

            // _warnDelay accumulates milliseconds. The flash opacity is floored at 0.5 and the
            // warning scale is capped at 1.06, so the pulse stays within those limits.
            this._warnDelay += gameTime.ElapsedGameTime.TotalMilliseconds;
            this._enemyAttacking = true;
            this._enemyAttackingFlashOpacity = Mathf.PingPong((float)this._warnDelay, 64) / 64;
            this._enemyAttackingWarningSize = 1f + (Mathf.PingPong((float)this._warnDelay, 256) / 256);

            if (this._enemyAttackingFlashOpacity < 0.5)
            {
                this._enemyAttackingFlashOpacity = 0.5f;
            }

            if (this._enemyAttackingWarningSize > 1.06)
            {
                this._enemyAttackingWarningSize = 1.06f;
            }

            // After more than 250 ms of warning, the flash values return to 1 and the attack
            // happens on the enemy machine's next update.
            if (this._warnDelay > 250)
            {
                this._warnDelay = 0;
                this._enemyAttackingFlashOpacity = 1.0f;
                this._enemyAttackingWarningSize = 1.0f;

                this._enemyMachine.SetState(this.EnemyAttack);
                this._enemyAttacking = false;
            }
        }

        /// <summary>
        ///     Enemy attack state.
        /// </summary>
        private void EnemyAttack(GameTime gameTime)
        {
            if (this._playerMachine.GetState() == this.Win)
            {
                return;
            }

            if (this._playerMachine.GetState() == this.Lose)
            {
                return;
            }

            var player = Globals.Player;
            // A one-shot state: the enemy timer is set to 0 and a single attack from DoAttack is
            // applied before returning to EnemyIdle.
            this._enemyTimerBar.Value = 0;
            var attack = this._enemy.DoAttack();
            var amount = attack.Damage;
            this._enemy.UpdateAttack(gameTime);
            Globals.Player.HP -= amount;
            // A damage of 0 or less is shown as "Miss". A real hit also vibrates the device via
            // Input.Vibrate(125, 100) and shakes the screen.
            this._playerDamage = amount <= 0 ? "Miss" : $"{amount}";
            this._combatNumbers.Add(new CombatNumber
                                    {
                                        IsPlayer = true,
                                        Value = this._playerDamage,
                                        Font = this._gradientFont,
                                        Lifespan = 5000
                                    });

            if (this._playerDamage == "Miss")
            {
                this._enemy.PlaySoundMiss();
            }
            else
            {
                this._enemy.PlaySoundAttack();
                this.Input.Vibrate(125, 100);
            }

            // When the player's HP reaches 0, the player machine moves to Lose with its
            // result-delay counter at 0. The enemy goes back to EnemyIdle, which then does nothing
            // because of the Lose check.
            if (Globals.Player.HP <= 0)
            {
                this._enemyAttackComplete = false;
                this._idleDelayElapsed = 0;
                this._playerMachine.SetState(this.Lose);
                this._enemyMachine.SetState(this.EnemyIdle);
            }
            else
            {
                if (amount > 0)
                {
                    this.Shake();
                }

                this._enemyMachine.SetState(this.EnemyIdle);
            }
        }

        /// <summary>
        ///     Handles the attack button click event.
        /// </summary>
        /// <param name="button">The button that was clicked.</param>
        private void OnAttackClick(GemButton button)
        {
            // The attack resolves on the player machine's next update, in PlayerAttack.
            this._playerMachine.SetState(this.PlayerAttack);
        }

        /// <summary>
        ///     Handles the magic button click event.
        /// </summary>
        /// <param name="button">The button that was clicked.</param>
        private void OnMagicClick(GemButton button)
        {
            this._currentPage = 0;
            // Each open starts at the first page. The page count is the last zero-based page,
            // using integer division that truncates toward zero. 0 combat spells give (0 - 1) / 7
            // = 0, 7 give 0, and 8 give 1.
            this._pageCount = (Globals.Player.Spells.Count(x => x.IsCombat) - 1) / this._itemsPerPage;
            this._playerMachine.SetState(this.SelectMagic);
        }

        /// <summary>
        /// Handles the item button click event.
        /// </summary>
        /// <param name="button">The button that was clicked.</param>
        private void OnItemClick(GemButton button)
        {
            this._currentPage = 0;
            // Same calculation over the items usable in combat: 9 such items give (9 - 1) / 7 = 1,
            // so two pages.
            this._pageCount = (Globals.Player.Items.Count(x => x.CanUseInCombat) - 1) / this._itemsPerPage;
            this._playerMachine.SetState(this.SelectItem);
        }

        /// <summary>
        ///     Handles the escape button click event.
        /// </summary>
        /// <param name="button">The button that was clicked.</param>
        private void OnEscapeClick(GemButton button)
        {
            // The escape roll happens in TryToRun on the next update of the player machine.
            this._playerMachine.SetState(this.TryToRun);
        }

        /// <summary>
        ///     Handles the cancel select magic button click event.
        /// </summary>
        /// <param name="button">The button that was clicked.</param>
        private void CancelSelectMagic(GemButton button)
        {
            // Cancelling does not reset the timer bar, so Idle enables the action buttons again
            // straight away.
            this._playerMachine.SetState(this.Idle);
        }

        /// <summary>
        /// Handles the cancel select item button click event.
        /// </summary>
        /// <param name="button">The button that was clicked.</param>
        private void CancelSelectItem(GemButton button)
        {
            this._playerMachine.SetState(this.Idle);
        }
        #endregion
    }
}
