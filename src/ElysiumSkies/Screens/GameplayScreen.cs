/*
 * Runs the overworld screen: it moves the player on the tile map, starts combat when an encounter
 * happens, and draws the map, rain, lights and the user-interface layer. Keyboard and on-screen
 * controls both go through the same handler methods, so movement, talking, chests, triggers,
 * mining and torches behave the same for either input. Talking to an NPC can open a merchant or
 * inn-keeper overlay. These overlays are small state machines held in integer fields, and the
 * Update and Draw paths both branch on those fields, so each state shows and accepts input only
 * for its own buttons. A scripted dialog pushed through ShowDialog takes priority over NPC dialog
 * until it is dismissed. Merit banners and the region name are timed overlays, advanced by elapsed
 * milliseconds in Update.
 */
using System.Collections.Generic;
using System.Linq;
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.FX;
using ElysiumSkies.Common.Maps;
using ElysiumSkies.Common.Screens;
using ElysiumSkies.Common.Time;
using ElysiumSkies.Common.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Screens
{
	public class GameplayScreen : Screen
	{
		/// <summary>
		/// Assigned nowhere in this class.
		/// </summary>
		bool _lightsLoaded;
        VirtualControls _virtualControls;
        /// <summary>
        /// How far the merit banner has slid down from above the screen, in pixels, from 0 up to
        /// the banner texture's height.
        /// </summary>
        int _meritBarYOffset;
        Merit _meritShowing;
        /// <summary>
        /// Milliseconds the current merit has been showing. UpdateMerits removes the merit once
        /// this passes 5000 ms.
        /// </summary>
        double _meritOnScreenTime;
        
        /// <summary>
        /// Counts up while the region name fades in, then counts down once _regionNameFadeIn turns
        /// false; the opacity is derived from it every frame.
        /// </summary>
        double _regionNameOnScreenTime;
        float _regionNameOpacity;
        bool _regionNameFadeIn = true;

        /// <summary>
        /// < 0 : Sold State ; > 0 : Buy State
        /// 0 : Not in Merchant Screen
        /// 1 : Buy Menu
        /// 2 : Buy Menu - Purchase Confirmation
        /// -1 : Sold Menu
        /// -2 : Sold Menu - Confirmation
        /// </summary>
        int _merchantScreenState;

        /// <summary>
        /// 1 : Choice -
        ///              Rest ? YES / NO
        /// 0 : Not in Inn Keeper Screen
        /// </summary>
        int _innKeeperScreenState;

        /// <summary>
        /// Zero-based page index into the merchant list. _pageCount holds the last valid page index
        /// rather than a count, so the pager clamps to it and the label adds one to both.
        /// </summary>
        int _currentPage;
        int _pageCount;
        /// <summary>
        /// Also the number of hit rows built in LoadUI and the number of rows each menu draws, so
        /// changing it changes layout, paging and selection together.
        /// </summary>
        int _itemsPerPage = 7;
        /// <summary>
        /// Screen rectangles of the visible merchant rows, one per row. Row i maps to list index
        /// _currentPage * _itemsPerPage + i.
        /// </summary>
        List<Rectangle> _itemBounds;
        /// <summary>
        /// Item picked in a merchant list, waiting for confirm or cancel. It is set in states 2 and
        /// -2 and cleared on every confirm or cancel.
        /// </summary>
        IDroppable _selectedItem;

        /// <summary>
        /// These expression-bodied properties look the asset up in Database on every access instead
        /// of caching it.
        /// </summary>
        Texture2D _meritBar => Database.Textures[TextureNames.MeritBar];
        Texture2D _merchantBackground => Database.Textures[TextureNames.InventoryBackground];
        Texture2D _onePixel => Database.Textures[TextureNames.OnePixel];
        SpriteFont _font => Database.Fonts[FontNames.UserInterfaceFontSmall];
        SpriteFont _smallFont => Database.Fonts[FontNames.UserInterfaceFontSmall];
        SpriteFont _luminariFont => Database.Fonts[FontNames.Luminari];

        List<RainDrop> _rainDrops;
        public override string Name => ScreenNames.Gameplay;

        IconButton _innKeeperYesButton;
        IconButton _innKeeperNoButton;

        IconButton _merchantBuyButton;
        IconButton _merchantSellButton;
        IconButton _merchantConfirmPurchaseButton;
        IconButton _merchantCancelPurchaseButton;
        IconButton _merchantCancelButton;

        IconButton _merchantConfirmSellButton;
        IconButton _merchantCancelSellButton;
        IconButton _lastPageButton;
        IconButton _nextPageButton;

        /// <summary>
        /// True while a conversation with TalkingToNPC is open. Movement, Start and the B-button
        /// torch are blocked while it is set.
        /// </summary>
        public bool IsTalking { get; set; }
        public NPC TalkingToNPC { get; set; }

        Texture2D _lightMask => Database.Textures[TextureNames.LightMask];

        TimeOfDayControl _timeOfDayControl;
        /// <summary>
        /// A scripted dialog set through ShowDialog. It is drawn instead of NPC dialog and hidden
        /// once the player presses a button at its last page.
        /// </summary>
        bool _forcedDialogVisible = false;
        List<string> _forcedDialog = new List<string>();

        /// <summary>
        /// Registers OnMapChange with Globals, so every map change restarts the region-name fade.
        /// </summary>
        public GameplayScreen()
        {
            Globals.OnMapChange = OnMapChange;
        }

        /// <summary>
        /// Runs each time the screen opens. World setup happens only when no map is loaded yet, and
        /// the player is created only when none exists, so returning from combat or menus keeps the
        /// current map and player.
        /// </summary>
        public override void OnOpen()
        {
            if (Globals.CurrentMap == null)
            {
                // First start: the region name is set, the intro map is loaded with a 2x camera
                // zoom, and the clock starts at noon.
                Globals.RegionName = "Procia";
                Globals.ChangeMap(MapNames.Intro);
                Globals.Camera.Zoom = 2f;

                Globals.Time.SetTimeOfDay(TimeOfDay.Noon);
            }

            if (Globals.Player == null)
            {
                Globals.Player = new Player(Globals.SelectedSaveFile);
            }

            LightMap.IsEnabled = true;
            ShadowMap.IsEnabled = true;

            // Clears any leftover combat target before LoadUI rebuilds every control and button.
            Globals.CurrentEnemy = null;
            LoadUI();

            _rainDrops = new List<RainDrop>();

            var width = Globals.VirtualWidth;
            var height = Globals.VirtualHeight;

            // Creates 250 drops at random positions inside the virtual screen. Random.Next(2, 8)
            // gives each drop a length of 2 to 7 pixels, because the upper bound is exclusive.
            for(var i = 0; i < 250; i++)
            {
                _rainDrops.Add(new RainDrop(Database.Textures[TextureNames.OnePixel], Database.Textures[TextureNames.RaindropSplash], new Vector2(Globals.Random.Next(width), Globals.Random.Next(height)), width, height, 8)
                {
                    Length = Globals.Random.Next(2, 8)
                });
            }

            // While the tutorial image is up, the on-screen controls are off. Update turns them
            // back on when the tutorial is dismissed.
            if (Globals.ShowTutorial)
            {
                _virtualControls.IsEnabled = false;
            }
		}

		/// <summary>
		/// Builds the on-screen controls and all overlay buttons. Every button uses the same up and
		/// down textures, so buttonWidth and buttonHeight, read once from the up texture, position
		/// all of them.
		/// </summary>
		void LoadUI()
		{
            _virtualControls = new VirtualControls();
            _virtualControls.OnUpPressed = OnUpButtonPressed;
            _virtualControls.OnDownPressed = OnDownButtonPressed;
            _virtualControls.OnLeftPressed = OnLeftButtonPressed;
            _virtualControls.OnRightPressed = OnRightButtonPressed;
            _virtualControls.OnAPressed = OnAButtonPressed;
            _virtualControls.OnBPressed = OnBButtonPressed;
            _virtualControls.OnStartPressed = OnStartButtonPressed;

			// The time-of-day widget sits at a fixed (32, 32) on the user-interface layer.
			_timeOfDayControl = new TimeOfDayControl(new Vector2(32f, 32f));

            _itemBounds = new List<Rectangle>();

            var startX = 96;
            var startY = 256;
            var itemHeight = 72;
            var width = 575;
            var height = itemHeight;

            // Hit rows for the merchant lists: seven rows, 575 wide and 72 high, stacked from y
            // 256 (256, 328, 400, and on to 688). DrawMerchantMenu and DrawSellMerchantMenu draw
            // their rows on the same 72-pixel spacing from y 256, so taps line up with the drawn
            // items.
            for (var i = 0; i < _itemsPerPage; i++)
            {
                var itemBounds = new Rectangle(startX, startY, width, height).AdjustForScreen();

                _itemBounds.Add(itemBounds);

                startY += itemHeight;
            }

            // innkeeper
            var buttonUp = Database.Textures[TextureNames.BattleButtonUp];
            var buttonDown = Database.Textures[TextureNames.BattleButtonDown];
            var buttonWidth = buttonUp.Width;
            var buttonHeight = buttonUp.Height;
            // Left button of a pair: half a width left of center, then one more width left. The
            // right button uses + buttonWidth, which leaves a one-width gap between the two around
            // the center.
            var x = (Globals.VirtualWidth / 2) - (buttonWidth / 2) - buttonWidth;
            var y = 688;
            var position = new Vector2(x, y);

            _innKeeperYesButton = new IconButton(buttonUp, buttonDown, IconNames.Check, _font, position)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                OnClick = OnInnKeeperYesPressed
            };

            buttonUp = Database.Textures[TextureNames.BattleButtonUp];
            buttonDown = Database.Textures[TextureNames.BattleButtonDown];
            x = (Globals.VirtualWidth / 2) - (buttonWidth / 2) + buttonWidth;
            position = new Vector2(x, y);
            _innKeeperNoButton = new IconButton(buttonUp, buttonDown, IconNames.Cancel, _font, position)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                OnClick = OnInnKeeperNoPressed
            };

            // merchant
            buttonUp = Database.Textures[TextureNames.BattleButtonUp];
            buttonDown = Database.Textures[TextureNames.BattleButtonDown];
            x = (Globals.VirtualWidth / 2) - (buttonWidth / 2) - buttonWidth;
            y = 688;
            position = new Vector2(x, y);

            _merchantBuyButton = new IconButton(buttonUp, buttonDown, IconNames.Buy, _font, position)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                OnClick = OnMerchantBuyPressed
            };

            buttonUp = Database.Textures[TextureNames.BattleButtonUp];
            buttonDown = Database.Textures[TextureNames.BattleButtonDown];
            x = (Globals.VirtualWidth / 2) - (buttonWidth / 2) + buttonWidth;
            position = new Vector2(x, y);
            _merchantSellButton = new IconButton(buttonUp, buttonDown, IconNames.Sell, _font, position)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                OnClick = OnMerchantSellPressed
            };

            // purchase confirmation
            buttonUp = Database.Textures[TextureNames.BattleButtonUp];
            buttonDown = Database.Textures[TextureNames.BattleButtonDown];
            x = (Globals.VirtualWidth / 2) - (buttonWidth / 2) - buttonWidth;
            y = 688;
            position = new Vector2(x, y);

            _merchantConfirmPurchaseButton = new IconButton(buttonUp, buttonDown, IconNames.Check, _font, position)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                OnClick = OnMerchantConfirmPurchase
            };

            buttonUp = Database.Textures[TextureNames.BattleButtonUp];
            buttonDown = Database.Textures[TextureNames.BattleButtonDown];
            x = (Globals.VirtualWidth / 2) - (buttonWidth / 2) + buttonWidth;
            position = new Vector2(x, y);

            _merchantCancelPurchaseButton = new IconButton(buttonUp, buttonDown, IconNames.Cancel, _font, position)
            {
                IconSize = new Vector2(96, 96),
                HasShadow= true,
                OnClick = OnMerchantCancelPurchase
            };

            // sell confirmation
            buttonUp = Database.Textures[TextureNames.BattleButtonUp];
            buttonDown = Database.Textures[TextureNames.BattleButtonDown];
            x = (Globals.VirtualWidth / 2) - (buttonWidth / 2) - buttonWidth;
            y = 688;
            position = new Vector2(x, y);

            _merchantConfirmSellButton = new IconButton(buttonUp, buttonDown, IconNames.Check, _font, position)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                OnClick = OnMerchantConfirmSell
            };

            buttonUp = Database.Textures[TextureNames.BattleButtonUp];
            buttonDown = Database.Textures[TextureNames.BattleButtonDown];
            x = (Globals.VirtualWidth / 2) - (buttonWidth / 2) + buttonWidth;
            position = new Vector2(x, y);

            _merchantCancelSellButton = new IconButton(buttonUp, buttonDown, IconNames.Cancel, _font, position)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                OnClick = OnMerchantCancelSell
            };

            buttonUp = Database.Textures[TextureNames.BattleButtonUp];
            buttonDown = Database.Textures[TextureNames.BattleButtonDown];
            x = (Globals.VirtualWidth / 2) - (buttonWidth / 2);
            // The merchant cancel button is centered, one button height plus 32 pixels above the y
            // of 688 used by the Buy/Sell pair.
            y = y - (buttonHeight) - 32;
            position = new Vector2(x, y);
            _merchantCancelButton = new IconButton(buttonUp, buttonDown, IconNames.Cancel, _font, position)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                OnClick = OnMerchantCancel
            };

            x = 64;
            y = 768;
            position = new Vector2(x, y);

            // Page buttons reuse the textures from the last block and sit at fixed positions at y
            // 768.
            _lastPageButton = new IconButton(buttonUp, buttonDown, IconNames.LeftArrow, _font, position)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                OnClick = (_) =>
                {
                    // Steps back one page and stops at the first page, 0.
                    _currentPage--;
                    if (_currentPage < 0)
                    {
                        _currentPage = 0;
                    }
                }
            };

            x = 576;
            y = 768;
            position = new Vector2(x, y);

            _nextPageButton = new IconButton(buttonUp, buttonDown, IconNames.RightArrow, _font, position)
            {
                IconSize = new Vector2(96, 96),
                HasShadow = true,
                OnClick = (_) =>
                {
                    // Steps forward one page and stops at _pageCount, which is the last page
                    // index.
                    _currentPage++;
                    if (_currentPage >= _pageCount)
                    {
                        _currentPage = _pageCount;
                    }
                }
            };
        }

        /// <summary>
        /// Direction handlers are ignored while the map is fading out or a conversation is open.
        /// Each one moves one tile, then closes a scripted dialog if its last page is showing.
        /// </summary>
        void OnUpButtonPressed()
		{
            if (Globals.CurrentMap.IsTransitioningOut) return;
            if (IsTalking) return;
            Move(0, -Globals.TileHeight);

            // The check comes after the move, so a direction press both moves and dismisses a
            // finished scripted dialog.
            if(_forcedDialogVisible && _virtualControls.AtEndOfDialog)
            {
                _forcedDialogVisible = false;
                _forcedDialog.Clear();
            }
		}

        void OnDownButtonPressed()
        {
            if (Globals.CurrentMap.IsTransitioningOut) return;
            if (IsTalking) return;
            Move(0, Globals.TileHeight);

            if (_forcedDialogVisible && _virtualControls.AtEndOfDialog)
            {
                _forcedDialogVisible = false;
                _forcedDialog.Clear();
            }
        }

        void OnLeftButtonPressed()
        {
            if (Globals.CurrentMap.IsTransitioningOut) return;
            if (IsTalking) return;
            Move(-Globals.TileWidth, 0);

            if (_forcedDialogVisible && _virtualControls.AtEndOfDialog)
            {
                _forcedDialogVisible = false;
                _forcedDialog.Clear();
            }
        }

        void OnRightButtonPressed()
        {
            if (Globals.CurrentMap.IsTransitioningOut) return;
            if (IsTalking) return;
            Move(Globals.TileWidth, 0);

            if (_forcedDialogVisible && _virtualControls.AtEndOfDialog)
            {
                _forcedDialogVisible = false;
                _forcedDialog.Clear();
            }
        }

        /// <summary>
        /// One press tries, in this order, NPC talk, every interactable chest, every interactable
        /// trigger and mining. More than one of these can fire on the same press.
        /// </summary>
        void OnAButtonPressed()
        {
            CheckIfTalkingToNPC(true);
            CheckIfOpeningChest();
            CheckIfOnTrigger();

            if(Globals.Player.FacingMiningPoint())
            {
                Globals.Player.UsePickaxe();
            }

            return;
        }

        /// <summary>
        /// In caves and mines with no torch lit, B uses the first inventory item named "Torch". It
        /// also dismisses a finished scripted dialog.
        /// </summary>
        void OnBButtonPressed()
		{
            if (IsTalking) return;
            if(Globals.CurrentMap.IsCave || Globals.CurrentMap.IsMine)
            {
                if(!Globals.IsTorchLit)
                {
                    if(Globals.Player.Items.Any(x => x.Name == "Torch"))
                    {
                        var torch = Globals.Player.Items.First(x => x.Name == "Torch");
                        torch.Use(Globals.Player);
                    }
                }
            }

            if(_forcedDialogVisible && _virtualControls.AtEndOfDialog)
            {
                _forcedDialogVisible = false;
                _forcedDialog.Clear();
            }

            return;
		}

        /// <summary>
        /// Start opens the stats menu, except while talking.
        /// </summary>
        void OnStartButtonPressed()
        {
            if (IsTalking) return;
            ScreenManager.ChangeScreen(ScreenNames.Menu.Stats);
        }

        /// <summary>
        /// Declining the inn closes the conversation and resets its state to 0, the state in which
        /// the Yes/No buttons are shown.
        /// </summary>
        void OnInnKeeperNoPressed(IconButton button)
        {
            IsTalking = false;
            _virtualControls.CurrentPage = 0;
            TalkingToNPC = null;
            _innKeeperScreenState = 0;
        }

        /// <summary>
        /// Accepting the inn checks gold against the NPC's ServiceCost. On failure it shakes and
        /// shows the failure dialog. State 1 hides the Yes/No buttons in both paths, so the player
        /// can answer only once.
        /// </summary>
        void OnInnKeeperYesPressed(IconButton button)
        {
            if(Globals.Player.Gold < TalkingToNPC.ServiceCost)
            {
                Shake();
                TalkingToNPC.ChangeDialog("FailedTransaction");
                _innKeeperScreenState = 1;
                return;
            }

            // Gold is taken right away. HP and MP are restored only after the fade-out finishes,
            // in the OnTransitionComplete callback.
            Globals.Player.Gold -= TalkingToNPC.ServiceCost;

            Database.AudioManager.StopSong();
            Database.AudioManager.QueueSong(SongNames.Music.InnTheme);
            // The overnight song is queued after the inn theme, with false passed for its second
            // argument, and the queue is then started.
            Database.AudioManager.QueueSong(SongNames.Music.InnOvernight, false);
            Database.AudioManager.PlayQueue();

            Globals.CurrentMap.Transition(true);
            Globals.CurrentMap.OnTransitionComplete = () =>
            {
                _innKeeperScreenState = 1;

                TalkingToNPC.ChangeDialog("TransactionComplete");

                Globals.Player.HP = Globals.Player.MaxHP;
                Globals.Player.MP = Globals.Player.MaxMP;

                // The callback is cleared before reloading the same map, so it runs once and the
                // reload's own transition does not run it again.
                Globals.CurrentMap.OnTransitionComplete = null;
                Globals.ChangeMap(Globals.CurrentMap.Name);


                Globals.Time.SetTimeOfDay(TimeOfDay.Noon);
            };
        }

        /// <summary>
        /// Opens the sell list on its first page. The page count is the last page index: 8 wares
        /// give (8 - 1) / 7 = 1, meaning pages 0 and 1. No wares give (0 - 1) / 7 = 0, because
        /// integer division truncates toward zero.
        /// </summary>
        void OnMerchantSellPressed(IconButton button)
        {
            _merchantScreenState = -1;
            _currentPage = 0;
            TalkingToNPC.ChangeDialog("StartSellTransaction");

            _pageCount = (Globals.Player.Wares.Count - 1) / _itemsPerPage;
        }

        /// <summary>
        /// Opens the buy list from the NPC's Wares. The page count is worked out the same way as
        /// for selling.
        /// </summary>
        void OnMerchantBuyPressed(IconButton button)
        {
            _merchantScreenState = 1;
            _currentPage = 0;
            TalkingToNPC.ChangeDialog("StartTransaction");

            _pageCount = (TalkingToNPC.Wares.Count - 1) / _itemsPerPage;
        }

        /// <summary>
        /// Leaves the merchant from its top-level menu and clears the conversation so movement
        /// works again.
        /// </summary>
        void OnMerchantCancel(IconButton button)
        {
            IsTalking = false;
            _virtualControls.CurrentPage = 0;
            TalkingToNPC = null;
            _merchantScreenState = 0;
        }

        /// <summary>
        /// Called with a list index built from page and row. A tap on an empty row past the end of
        /// the list returns without changing state.
        /// </summary>
        void SelectItemToPurchase(int index)
        {
            var items = TalkingToNPC.Wares;
            if (index >= items.Count) return;

            var item = items[index];
            _selectedItem = item;

            _merchantScreenState = 2;

            TalkingToNPC.ChangeDialog("ConfirmPurchase");

            // Fills the ITEMNAME and ITEMCOST placeholders in the ConfirmPurchase dialog that was
            // just loaded, so ChangeDialog must run first.
            TalkingToNPC.ReplaceDialog("ITEMNAME", "<b>" + item.Name);
            TalkingToNPC.ReplaceDialog("ITEMCOST", $"<y>{item.Cost}");
        }

        void SelectItemToSell(int index)
        {
            var items = Globals.Player.Wares;
            if (index >= items.Count) return;

            var item = items[index];
            _selectedItem = item;

            _merchantScreenState = -2;

            // Sell price is cost minus 33%, truncated to an int: cost 100 gives 67, and cost 10
            // gives 10 - 3.3 = 6.7, which becomes 6. OnMerchantConfirmSell and
            // DrawSellMerchantMenu compute the same value.
            var cost = (int)(item.Cost - item.Cost * 0.33f);

            TalkingToNPC.ChangeDialog("ConfirmSell");

            TalkingToNPC.ReplaceDialog("ITEMNAME", "<b>" + item.Name);
            TalkingToNPC.ReplaceDialog("ITEMCOST", $"<y>{cost}");
        }

        /// <summary>
        /// Buying checks the price against gold. Either way, the purchase ends in buy list state 1
        /// with the selection cleared, so the player can pick again.
        /// </summary>
        void OnMerchantConfirmPurchase(IconButton button)
        {
            if (_selectedItem.Cost > Globals.Player.Gold)
            {
                Shake();
                TalkingToNPC.ChangeDialog("InsufficientFunds");
                _merchantScreenState = 1;
                _selectedItem = null;
                return;
            }

            Globals.Player.Gold -= _selectedItem.Cost;
            Globals.Player.AddToInventory(_selectedItem);

            _merchantScreenState = 1;
            _selectedItem = null;

            TalkingToNPC.ChangeDialog("ThankYouForPurchase");
        }

        void OnMerchantCancelPurchase(IconButton button)
        {
            _merchantScreenState = 1;
            _selectedItem = null;

            TalkingToNPC.ChangeDialog("TooBad");
        }

        void OnMerchantConfirmSell(IconButton button)
        {
            // Uses the same 33% reduction as SelectItemToSell, so the gold paid matches the price
            // shown in the confirmation.
            var cost = _selectedItem.Cost - (_selectedItem.Cost * 0.33f);
            Globals.Player.Gold += (int)cost;
            Globals.Player.RemoveFromInventory(_selectedItem);

            _merchantScreenState = -1;
            _selectedItem = null;

            TalkingToNPC.ChangeDialog("ThankYouForSale");

            // The page count is recomputed because the player's Wares list just shrank.
            _pageCount = (Globals.Player.Wares.Count - 1) / _itemsPerPage;
        }

        /// <summary>
        /// Cancelling a sale returns to the sell list without changing gold or inventory.
        /// </summary>
        void OnMerchantCancelSell(IconButton button)
        {
            _merchantScreenState = -1;
            _selectedItem = null;

            TalkingToNPC.ChangeDialog("TooBad");
        }

        /// <summary>
        /// The per-frame update. While a delay is pending (_delay is not -1), only the delay timer
        /// advances, and the whole update, including map and controls, is skipped until the
        /// completion callback fires.
        /// </summary>
        public override void Update(GameTime gameTime)
		{
            if(_delay != -1)
            {
                _delayElapsed += gameTime.ElapsedGameTime.TotalMilliseconds;
                if(_delayElapsed >= _delay)
                {
                    _delay = -1;
                    _delayElapsed = 0;
                    _onDelayComplete?.Invoke();
                }
                return;
            }

            // While the tutorial is shown, keyboard gameplay input is skipped. Any touch, Space,
            // or left click anywhere on the virtual screen closes it and turns the on-screen
            // controls back on.
            if(!Globals.ShowTutorial)
            {
                UpdateInput(gameTime);
            }
            else
            {
                if(Input.Touch.IsPressed() || Input.Keyboard.IsKeyPressed(Keys.Space) || Input.Mouse.IsPressed(Common.Input.MouseButtons.Left, new Rectangle(0, 0, Globals.VirtualWidth, Globals.VirtualHeight)))
                {
                    Globals.ShowTutorial = false;
                    _virtualControls.IsEnabled = true;
                }
            }

			// The lights are checked before the map updates, so the map's light render target
			// exists before anything draws.
			UpdateLights(gameTime);
            UpdateRain(gameTime);

            Globals.CurrentMap.Update(gameTime, this);
			_virtualControls.Update(gameTime, this, Input);

			_timeOfDayControl.Update(gameTime);

            Database.Update(gameTime);

			// The overlay updates run last. The merchant and inn-keeper updates return at once
			// unless TalkingToNPC is of the matching kind.
			UpdateMerits(gameTime);
            UpdateRegionName(gameTime);
			UpdateMerchantScreen(gameTime);
            UpdateInnKeeperScreen(gameTime);
		}

		/// <summary>
		/// Keyboard mapping: W/S/A/D move, Space acts as A, Enter as B, Escape as Start. A
		/// direction is also sent every frame its key is held. The F keys, Q and E work only when
		/// Globals.IsDebug is set.
		/// </summary>
		void UpdateInput(GameTime gameTime)
		{
			if (Input.Keyboard.IsKeyPressed(Keys.W)) OnUpButtonPressed();
			if (Input.Keyboard.IsKeyPressed(Keys.S)) OnDownButtonPressed();
			if (Input.Keyboard.IsKeyPressed(Keys.A)) OnLeftButtonPressed();
			if (Input.Keyboard.IsKeyPressed(Keys.D)) OnRightButtonPressed();

			if (Input.Keyboard.IsKeyPressed(Keys.Space)) OnAButtonPressed();
			if (Input.Keyboard.IsKeyPressed(Keys.Enter)) OnBButtonPressed();
			if (Input.Keyboard.IsKeyPressed(Keys.Escape)) OnStartButtonPressed();

			if (Input.Keyboard.IsKeyHeld(Keys.W)) OnUpButtonPressed();
			if (Input.Keyboard.IsKeyHeld(Keys.S)) OnDownButtonPressed();
			if (Input.Keyboard.IsKeyHeld(Keys.A)) OnLeftButtonPressed();
			if (Input.Keyboard.IsKeyHeld(Keys.D)) OnRightButtonPressed();

            // F1 to F6 each play the battle song, set a forced encounter with a specific enemy,
            // and switch to the combat screen.
            if (Globals.IsDebug && Input.Keyboard.IsKeyPressed(Keys.F1))
            {
                Database.AudioManager.PlaySong(SongNames.Music.Battle);

                Globals.ForcedEncounter = Database.Enemy(EnemyNames.Bat);

				ScreenManager.ChangeScreen(ScreenNames.Combat);
            }

			if (Globals.IsDebug && Input.Keyboard.IsKeyPressed(Keys.F2))
			{
				Database.AudioManager.PlaySong(SongNames.Music.Battle);

				Globals.ForcedEncounter = Database.Enemy(EnemyNames.Rat);

				ScreenManager.ChangeScreen(ScreenNames.Combat);
			}

            if (Globals.IsDebug && Input.Keyboard.IsKeyPressed(Keys.F3))
            {
                Database.AudioManager.PlaySong(SongNames.Music.Battle);

                Globals.ForcedEncounter = Database.Enemy(EnemyNames.SkeletonV2);

                ScreenManager.ChangeScreen(ScreenNames.Combat);
            }

            if(Globals.IsDebug && Input.Keyboard.IsKeyPressed(Keys.F4))
            {
                Database.AudioManager.PlaySong(SongNames.Music.Battle);

                Globals.ForcedEncounter = Database.Enemy(EnemyNames.Skeleton);

                ScreenManager.ChangeScreen(ScreenNames.Combat);
            }

            if (Globals.IsDebug && Input.Keyboard.IsKeyPressed(Keys.F5))
            {
                Database.AudioManager.PlaySong(SongNames.Music.Battle);

                Globals.ForcedEncounter = Database.Enemy(EnemyNames.SkeletonMiner);

                ScreenManager.ChangeScreen(ScreenNames.Combat);
            }

            if (Globals.IsDebug && Input.Keyboard.IsKeyPressed(Keys.F6))
            {
                Database.AudioManager.PlaySong(SongNames.Music.Battle);

                Globals.ForcedEncounter = Database.Enemy(EnemyNames.VampireBat);

                ScreenManager.ChangeScreen(ScreenNames.Combat);
            }

            if (Globals.IsDebug && Input.Keyboard.IsKeyPressed(Keys.F9))
			{
				// F9 toggles random combat on or off.
				Globals.CombatDisabled = !Globals.CombatDisabled;
			}

			if (Globals.IsDebug && Input.Keyboard.IsKeyPressed(Keys.F11))
			{
				// F11 moves the clock forward one period in the order Midnight, Night, Dawn, Day,
				// Noon, Afternoon, Dusk, Evening, then back to Midnight.
				switch (Globals.Time.TimeOfDay)
				{
					case TimeOfDay.Midnight: Globals.Time.SetTimeOfDay(TimeOfDay.Night); break;
					case TimeOfDay.Night: Globals.Time.SetTimeOfDay(TimeOfDay.Dawn); break;
					case TimeOfDay.Dawn: Globals.Time.SetTimeOfDay(TimeOfDay.Day); break;
					case TimeOfDay.Day: Globals.Time.SetTimeOfDay(TimeOfDay.Noon); break;
					case TimeOfDay.Noon: Globals.Time.SetTimeOfDay(TimeOfDay.Afternoon); break;
					case TimeOfDay.Afternoon: Globals.Time.SetTimeOfDay(TimeOfDay.Dusk); break;
					case TimeOfDay.Dusk: Globals.Time.SetTimeOfDay(TimeOfDay.Evening); break;
					case TimeOfDay.Evening: Globals.Time.SetTimeOfDay(TimeOfDay.Midnight); break;
					default: break;
				}
			}

            if(Globals.IsDebug && Input.Keyboard.IsKeyPressed(Keys.F12))
            {
                Globals.Player.Gold += 100;
            }

			// Q and E move the light level by 0.01 per frame while held, clamped to the range 0 to
			// 1.
			if (Globals.IsDebug && Input.Keyboard.IsKeyHeld(Keys.Q))
			{
				LightMap.LightValue -= 0.01f;
				if (LightMap.LightValue < 0) LightMap.LightValue = 0;
			}

			if (Globals.IsDebug && Input.Keyboard.IsKeyHeld(Keys.E))
			{
				LightMap.LightValue += 0.01f;
				if (LightMap.LightValue > 1) LightMap.LightValue = 1;
			}
		}

		/// <summary>
		/// Creates the current map's light render target at screen size the first time it is
		/// missing. A newly loaded map without one gets its own here.
		/// </summary>
		void UpdateLights(GameTime gameTime)
		{
			if (Globals.CurrentMap.LightMap == null) Globals.CurrentMap.LightMap = new RenderTarget2D(GraphicsDevice, Width, Height);
		}

        void UpdateRain(GameTime gameTime)
        {
            foreach(var raindrop in _rainDrops)
            {
                raindrop.Update(gameTime);
            }
        }

        /// <summary>
        /// Shows the first unlocked merit. The timer restarts when a different merit comes to the
        /// front. After 5000 ms the merit is removed, so the next one in the list shows on a later
        /// frame.
        /// </summary>
        void UpdateMerits(GameTime gameTime)
        {
            if(Database.MeritsUnlocked.Count > 0)
            {
                var merit = Database.MeritsUnlocked.First();

                if(_meritShowing != merit)
                {
                    _meritOnScreenTime = 0f;
                    _meritShowing = merit;
                }
                else
                {
                    _meritOnScreenTime += gameTime.ElapsedGameTime.TotalMilliseconds;
                }
            }

            if(_meritOnScreenTime > 5000.0)
            {
                Database.MeritsUnlocked.Remove(_meritShowing);
                _meritShowing = null;
                _meritOnScreenTime = 0.0;
            }

            // The banner slides down over the first 500 ms: at 250 ms the offset is half the
            // banner height, and after that it is clamped to the full height. With no merit, the
            // timer is 0, so the offset is 0 and Draw puts the banner fully above the screen.
            _meritBarYOffset = (int)MathHelper.Lerp(0, _meritBar.Height, (float)_meritOnScreenTime / 500f);
            if (_meritBarYOffset >= _meritBar.Height) _meritBarYOffset = _meritBar.Height;
        }

        /// <summary>
        /// Fade-in phase: opacity is the elapsed time divided by 3000, so it is 0.5 at 1500 ms, and
        /// the phase switches to fade-out after 5000 ms. Fade-out phase: the counter runs back down
        /// and opacity is the counter divided by 1000, so it reaches 1 at 1000 ms and 0 at 0 ms.
        /// </summary>
        void UpdateRegionName(GameTime gameTime)
        {
            if(_regionNameFadeIn)
            {
                _regionNameOnScreenTime += gameTime.ElapsedGameTime.TotalMilliseconds;
                _regionNameOpacity = MathHelper.Lerp(0, 1, (float)_regionNameOnScreenTime / 3000f);

                if(_regionNameOnScreenTime > 5000.0)
                {
                    _regionNameFadeIn = false;
                }
            }
            else
            {
                _regionNameOnScreenTime -= gameTime.ElapsedGameTime.TotalMilliseconds;
                _regionNameOpacity = MathHelper.Lerp(0, 1, (float)_regionNameOnScreenTime / 1000f);
            }
        }

        /// <summary>
        /// Merchant input by state. In state 0 the Buy/Sell/Cancel buttons are active. In states 1
        /// and -1, row taps and paging are active. In states 2 and -2, confirm and cancel are
        /// active. Only one group takes input per frame.
        /// </summary>
        void UpdateMerchantScreen(GameTime gameTime)
        {
            if (TalkingToNPC == null) return;
            if (!TalkingToNPC.IsMerchant) return;

            if(_merchantScreenState == 0)
            {
                _merchantSellButton.Update(gameTime, Input);
                _merchantBuyButton.Update(gameTime, Input);
                _merchantCancelButton.Update(gameTime, Input);
            }
            else if(_merchantScreenState == 1)
            {
                for(var i = 0; i < _itemBounds.Count; i++)
                {
                    var bounds = _itemBounds[i];

                    if(Input.Touch.IsReleased(bounds))
                    {
                        // A tap on row i of page p selects index p * 7 + i; for example, row 2 on
                        // page 1 selects item 9.
                        SelectItemToPurchase(_currentPage * _itemsPerPage + i);
                    }
                }

                _lastPageButton.Update(gameTime, Input);
                _nextPageButton.Update(gameTime, Input);
            }
            else if(_merchantScreenState == 2)
            {
                _merchantConfirmPurchaseButton.Update(gameTime, Input);
                _merchantCancelPurchaseButton.Update(gameTime, Input);
            }
            else if(_merchantScreenState == -1)
            {
                for (var i = 0; i < _itemBounds.Count; i++)
                {
                    var bounds = _itemBounds[i];

                    if (Input.Touch.IsReleased(bounds))
                    {
                        SelectItemToSell(_currentPage * _itemsPerPage + i);
                    }

                }

                _lastPageButton.Update(gameTime, Input);
                _nextPageButton.Update(gameTime, Input);
            }
            else if(_merchantScreenState == -2)
            {
                _merchantConfirmSellButton.Update(gameTime, Input);
                _merchantCancelSellButton.Update(gameTime, Input);
            }
        }

        /// <summary>
        /// The inn-keeper Yes/No buttons take input only in state 0, before the player has
        /// answered.
        /// </summary>
        void UpdateInnKeeperScreen(GameTime gameTime)
        {
            if (TalkingToNPC == null) return;
            if (!TalkingToNPC.IsInnKeeper) return;

            if(_innKeeperScreenState == 0)
            {
                _innKeeperNoButton.Update(gameTime, Input);
                _innKeeperYesButton.Update(gameTime, Input);
            }
        }

        /// <summary>
        /// Draw order matters: the light map is rendered first, then the world and rain go into
        /// RenderTarget, then everything else goes into UserInterfaceRenderTarget, which is cleared
        /// to transparent so the world shows through it.
        /// </summary>
        public override void Draw(GameTime gameTime)
		{
            LightMap.Render(gameTime, SpriteBatch);

            GraphicsDevice.SetRenderTarget(RenderTarget);
            GraphicsDevice.Clear(Color.Black);

            // The screen's shadow map is handed to the map just before it draws.
            Globals.CurrentMap.ShadowMap = ShadowMap;
            Globals.CurrentMap.Draw(gameTime, SpriteBatch);
            DrawRain(gameTime);

			GraphicsDevice.SetRenderTarget(UserInterfaceRenderTarget);
            GraphicsDevice.Clear(Color.Transparent);

			DrawChat(gameTime);

			// game time
			_timeOfDayControl.Draw(gameTime, SpriteBatch);

			// debug
            DrawDebug();

            // draw merit unlocked
            if(_meritShowing != null)
            {
                var userInterfaceTextureAtlas = Database.UserInterfaceTextureAtlases[TextureNames.UIIcons];
                var frame = userInterfaceTextureAtlas[_meritShowing.Icon];

                var y = -_meritBar.Height + _meritBarYOffset;

                SpriteBatch.Begin(sortMode: SpriteSortMode.Deferred, blendState: BlendState.NonPremultiplied);

                SpriteBatch.Draw(_meritBar, new Vector2(128, y), Color.White);
                SpriteBatch.Draw(userInterfaceTextureAtlas.Texture, new Rectangle(160, (y + 32), 48, 48), frame, Color.White);
                SpriteBatch.DrawString(_font, _meritShowing.Name, new Vector2(224, y + 32), Color.Black);

                SpriteBatch.End();
            }

            // tutorial
            if(Globals.CurrentMap.Name == MapNames.Intro && Globals.ShowTutorial)
            {
                SpriteBatch.Begin(sortMode: SpriteSortMode.Deferred, blendState: BlendState.NonPremultiplied);

                SpriteBatch.Draw(Database.Textures[TextureNames.Tutorial], new Rectangle(0, 0, Globals.VirtualWidth, Globals.VirtualHeight), Color.White);

                SpriteBatch.End();

                Flush(gameTime);
                return;
            }

            var font = Database.Fonts[FontNames.Luminari];
            var text = MapNameExtensions.ToString(Globals.CurrentMap.Name);
            var measure = font.MeasureString(text);
            // The region name is centered at y 192 and drawn twice: a black copy offset by 2
            // pixels as a shadow, then white on top, both at the current fade opacity.
            var pos = new Vector2(Globals.VirtualWidth / 2 - (measure.X / 2), 192);

            SpriteBatch.Begin(sortMode: SpriteSortMode.Deferred, blendState: BlendState.NonPremultiplied);
            SpriteBatch.DrawString(font, text, pos + new Vector2(2, 2), Color.Black.WithOpacity(_regionNameOpacity));
            SpriteBatch.DrawString(font, text, pos, Color.White.WithOpacity(_regionNameOpacity));
            SpriteBatch.End();

			Flush(gameTime);
		}

        /// <summary>
        /// The drops are updated every frame but drawn only while Globals.IsRaining is set.
        /// </summary>
        void DrawRain(GameTime gameTime)
        {
            if(Globals.IsRaining)
            {
                SpriteBatch.Begin(sortMode: SpriteSortMode.Deferred, blendState: BlendState.NonPremultiplied);

                foreach(var raindrop in _rainDrops)
                {
                    raindrop.Draw(gameTime, SpriteBatch);
                }

                SpriteBatch.End();
            }
        }

		/// <summary>
		/// With no conversation and no scripted dialog, only the on-screen controls are drawn, the
		/// time widget is shown and the Start button offset is reset. A scripted dialog wins over
		/// NPC dialog, and the merchant and inn-keeper overlays are drawn only for NPC dialog.
		/// </summary>
		void DrawChat(GameTime gameTime)
		{
			if(!IsTalking && !_forcedDialogVisible)
            {
                _timeOfDayControl.IsVisible = true;
                _virtualControls.StartButtonYOffset = 0;
				_virtualControls.Draw(gameTime, SpriteBatch);
                return;
            }

            if(_forcedDialogVisible)
            {
                _virtualControls.DrawDialog(gameTime, SpriteBatch, _forcedDialog);
                return;
            }

            _virtualControls.DrawDialog(gameTime, SpriteBatch, TalkingToNPC);
            DrawMerchantScreen(gameTime);
            DrawInnKeeperScreen(gameTime);
		}

        void DrawMerchantScreen(GameTime gameTime)
        {
            // The time-of-day widget is hidden only while a merchant is open. It is set visible
            // again every frame otherwise, and by DrawChat once no one is talking.
            _timeOfDayControl.IsVisible = true;
            if (!TalkingToNPC.IsMerchant) return;
            _timeOfDayControl.IsVisible = false;

            // All merchant drawing happens in this single batch. DrawMerchantMenu and
            // DrawSellMerchantMenu do not begin batches of their own, so they must be called
            // between this Begin and End.
            SpriteBatch.Begin(sortMode: SpriteSortMode.Immediate, blendState: BlendState.NonPremultiplied);

            if (_merchantScreenState == 0)
            {
                _merchantSellButton.Draw(gameTime, SpriteBatch);
                _merchantBuyButton.Draw(gameTime, SpriteBatch);
                _merchantCancelButton.Draw(gameTime, SpriteBatch);
            }

            if(_merchantScreenState == 1)
            {
                DrawMerchantMenu(gameTime);
            }

            if(_merchantScreenState == 2)
            {
                DrawMerchantMenu(gameTime);
                
                _merchantConfirmPurchaseButton.Draw(gameTime, SpriteBatch);
                _merchantCancelPurchaseButton.Draw(gameTime, SpriteBatch);
            }

            if (_merchantScreenState == -1)
            {
                DrawSellMerchantMenu(gameTime);
            }
            
            if(_merchantScreenState == -2)
            {
                DrawSellMerchantMenu(gameTime);

                _merchantConfirmSellButton.Draw(gameTime, SpriteBatch);
                _merchantCancelSellButton.Draw(gameTime, SpriteBatch);
            }

            SpriteBatch.End();

            // In list and confirm states, the NPC dialog is drawn again after End, so it appears
            // on top of the dimmed menu background.
            if (_merchantScreenState == 1 || _merchantScreenState == 2 || _merchantScreenState == -1 || _merchantScreenState == -2)
            {
                _virtualControls.DrawDialog(gameTime, SpriteBatch, TalkingToNPC);
            }
        }

        /// <summary>
        /// The inn keeper's Yes/No buttons are drawn only in state 0, the same state in which
        /// UpdateInnKeeperScreen lets them take input.
        /// </summary>
        void DrawInnKeeperScreen(GameTime gameTime)
        {
            if (!TalkingToNPC.IsInnKeeper) return;

            SpriteBatch.Begin(sortMode: SpriteSortMode.Immediate, blendState: BlendState.NonPremultiplied);

            if(_innKeeperScreenState == 0)
            {
                _innKeeperNoButton.Draw(gameTime, SpriteBatch);
                _innKeeperYesButton.Draw(gameTime, SpriteBatch);
            }

            SpriteBatch.End();
        }

        /// <summary>
        /// Draws the buy list on top of a 75% black dimmer. It moves the Start button down 96
        /// pixels while open, and DrawChat sets it back to 0 once the conversation ends.
        /// </summary>
        void DrawMerchantMenu(GameTime gameTime)
        {
            _virtualControls.StartButtonYOffset = 96;

            SpriteBatch.Draw(_onePixel, new Rectangle(0, 0, Globals.VirtualWidth, Globals.VirtualHeight), Color.Black.WithOpacity(0.75f));
            SpriteBatch.Draw(_merchantBackground, Vector2.Zero, Color.White);

            var text = $"{TalkingToNPC.Name}'s";
            var measure = _luminariFont.MeasureString(text);
            var x = Globals.VirtualWidth / 2f - (measure.X / 2);
            var y = 32;
            SpriteBatch.DrawString(_luminariFont, text, new Vector2(x + 2, y + 2), Color.Black.WithOpacity(0.75f));
            SpriteBatch.DrawString(_luminariFont, text, new Vector2(x, y), Color.LightBlue);

            text = "Wares";
            measure = _luminariFont.MeasureString(text);
            x = Globals.VirtualWidth / 2f - (measure.X / 2);
            y = 96;
            SpriteBatch.DrawString(_luminariFont, text, new Vector2(x + 2, y + 2), Color.Black.WithOpacity(0.75f));
            SpriteBatch.DrawString(_luminariFont, text, new Vector2(x, y), Color.LightBlue);

            var icons = Database.Icons.Texture;
            var font = _smallFont;
            x = 120;
            y = 256;
            var spacing = 72;

            // start at items, by _currentPage multiplied by itemsPerPage
            var itemIndex = _currentPage * _itemsPerPage;

            // Draws at most seven wares starting at the current page's first index. A short last
            // page draws fewer rows.
            foreach (var droppable in TalkingToNPC.Wares.Skip(itemIndex).Take(_itemsPerPage))
            {
                var color = Color.Black;
                var cost = droppable.Cost.ToString();
                var costMeasure = font.MeasureString(cost);
                // The price is right-aligned: x + costOffset = 672 - priceWidth - 16, so every
                // price ends at x 656 whatever its width.
                var costOffset = (672f - x) - costMeasure.X - 16;

                var frame = Database.Icons[droppable.Icon];
                var position = new Rectangle((int)x, y + 2, 48, 48);
                SpriteBatch.Draw(icons, position, frame, Color.White);
                SpriteBatch.DrawString(font, droppable.Name, new Vector2(x + 64, y), color);
                SpriteBatch.DrawString(font, cost, new Vector2(x + costOffset, y), color);
                y += spacing;
            }

            x = Globals.VirtualWidth / 2 - 80;
            // The gold readout goes below the last row: 224 + (72 * 7 + 1) = 729.
            y = 224 + (spacing * _itemsPerPage + 1);
            var gpIcon = Database.Icons[IconNames.CoinPurse];
            var gp_pos = new Rectangle((int)x, y + 2, 48, 48);
            SpriteBatch.Draw(icons, gp_pos, gpIcon, Color.White);
            SpriteBatch.DrawString(font, Globals.Player.Gold.ToString(), new Vector2(x + 66, y + 2), Color.Black.WithOpacity(0.75f));
            SpriteBatch.DrawString(font, Globals.Player.Gold.ToString(), new Vector2(x + 64, y), Color.Yellow);

            // Page label shown as 1-based, for example "1 / 2" when _currentPage is 0 and
            // _pageCount is 1.
            SpriteBatch.DrawString(_font, $"{_currentPage+1} / {_pageCount+1}", new Vector2(320, 818), Color.Black);

            _nextPageButton.Draw(gameTime, SpriteBatch);
            _lastPageButton.Draw(gameTime, SpriteBatch);
        }

        /// <summary>
        /// Same layout as the buy list, but it shows the player's Wares with sale prices. The gold
        /// row is at x 120 + 96 = 216 and y 729 + 16 = 745.
        /// </summary>
        void DrawSellMerchantMenu(GameTime gameTime)
        {
            _virtualControls.StartButtonYOffset = 96;

            SpriteBatch.Draw(_onePixel, new Rectangle(0, 0, Globals.VirtualWidth, Globals.VirtualHeight), Color.Black.WithOpacity(0.75f));
            SpriteBatch.Draw(_merchantBackground, Vector2.Zero, Color.White);

            var text = $"{Globals.Player.Name}'s";
            var measure = _luminariFont.MeasureString(text);
            var x = Globals.VirtualWidth / 2f - (measure.X / 2);
            var y = 32;
            SpriteBatch.DrawString(_luminariFont, text, new Vector2(x + 2, y + 2), Color.Black.WithOpacity(0.75f));
            SpriteBatch.DrawString(_luminariFont, text, new Vector2(x, y), Color.LightBlue);

            text = "Wares";
            measure = _luminariFont.MeasureString(text);
            x = Globals.VirtualWidth / 2f - (measure.X / 2);
            y = 96;
            SpriteBatch.DrawString(_luminariFont, text, new Vector2(x + 2, y + 2), Color.Black.WithOpacity(0.75f));
            SpriteBatch.DrawString(_luminariFont, text, new Vector2(x, y), Color.LightBlue);

            var icons = Database.Icons.Texture;
            var font = _smallFont;
            x = 120;
            y = 256;
            var spacing = 72;

            // start at items, by _currentPage multiplied by itemsPerPage
            var itemIndex = _currentPage * _itemsPerPage;

            foreach (var droppable in Globals.Player.Wares.Skip(itemIndex).Take(_itemsPerPage))
            {
                var color = Color.Black;
                var cost = droppable.Cost.ToString();

                // Both callers are sell states, so this branch always runs here. It shows the same
                // reduced price that SelectItemToSell computes.
                if (_merchantScreenState == -1 || _merchantScreenState == -2) // if sell state
                {
                    cost = ((int)(droppable.Cost - droppable.Cost * 0.33f)).ToString();
                }
                var costMeasure = font.MeasureString(cost);
                var costOffset = (672f - x) - costMeasure.X - 16;

                var frame = Database.Icons[droppable.Icon];
                var position = new Rectangle((int)x, y + 2, 48, 48);
                SpriteBatch.Draw(icons, position, frame, Color.White);
                SpriteBatch.DrawString(font, droppable.Name, new Vector2(x + 64, y), color);
                SpriteBatch.DrawString(font, cost, new Vector2(x + costOffset, y), color);
                y += spacing;
            }

            x += 96;
            y = 224 + (spacing * _itemsPerPage + 1) + 16;
            var gpIcon = Database.Icons[IconNames.CoinPurse];
            var gp_pos = new Rectangle((int)x, y + 2, 48, 48);
            SpriteBatch.Draw(icons, gp_pos, gpIcon, Color.White);
            SpriteBatch.DrawString(font, Globals.Player.Gold.ToString(), new Vector2(x + 66, y + 2), Color.Black.WithOpacity(0.75f));
            SpriteBatch.DrawString(font, Globals.Player.Gold.ToString(), new Vector2(x + 64, y), Color.Yellow);

            SpriteBatch.DrawString(_font, $"{_currentPage + 1} / {_pageCount + 1}", new Vector2(320, 818), Color.Black);

            _nextPageButton.Draw(gameTime, SpriteBatch);
            _lastPageButton.Draw(gameTime, SpriteBatch);
        }

        void DrawDebug()
        {
            SpriteBatch.Begin(sortMode: SpriteSortMode.Deferred);
            SpriteBatch.End();
        }

		/// <summary>
		/// Takes a pixel offset and passes tile units to the player: for example, -TileHeight /
		/// TileHeight = -1 tile. After each move it checks for a random encounter and switches to
		/// combat if one occurs.
		/// </summary>
		void Move(int x, int y)
		{
			Globals.Player.Move(x / Globals.TileWidth, y / Globals.TileHeight);
			if (Globals.IsEncounter())
			{
				ScreenManager.ChangeScreen(ScreenNames.Combat);
			}
			return;
		}

		/// <summary>
		/// Looks for the first interactable NPC on the current map. Pressing again at the last page
		/// closes the conversation and resets both overlay states. Pressing earlier turns the page.
		/// If no conversation is open, it starts one, with the player and the NPC turned to face
		/// each other.
		/// </summary>
		void CheckIfTalkingToNPC(bool buttonPressedOverride)
		{
			foreach (var npc in Database.NPCs.Where(x => x.Map == Globals.CurrentMap.Name))
			{
                if(npc.CanInteractWith)
                {
                    // One press acts once, even with several interactable NPCs beside the player.
                    if (IsTalking && _virtualControls.AtEndOfDialog)
                    {
                        IsTalking = false;

                        TalkingToNPC.IsTalking = false;
                        _virtualControls.CurrentPage = 0;
                        TalkingToNPC = null;

                        _innKeeperScreenState = 0;

                        _merchantScreenState = 0;
                    }
                    else if (IsTalking && !_virtualControls.AtEndOfDialog)
                    {
                        _virtualControls.CurrentPage++;
                    }
                    else if (!IsTalking)
                    {
                        Globals.Player.FaceNPC(npc);
                        npc.Talk();

                        IsTalking = true;

                        TalkingToNPC = npc;
                        npc.FacePlayer();

                        _virtualControls.CurrentPage = 0;
                    }
                    break;
                }
			}

            if(_forcedDialogVisible && _virtualControls.AtEndOfDialog)
            {
                _forcedDialogVisible = false;
            }

            // This check covers every NPC in Database, not only those on this map. When none can
            // be interacted with and a conversation is open in dialog, the conversation is closed.
            if(!Database.NPCs.Any(x => x.CanInteractWith))
            {
                if(IsTalking)
                {
                    if (TalkingToNPC != null)
                    {
                        if (_virtualControls.InDialog)
                        {
                            IsTalking = false;

                            TalkingToNPC.IsTalking = false;
                            _virtualControls.CurrentPage = 0;
                            TalkingToNPC = null;

                            _innKeeperScreenState = 0;

                            _merchantScreenState = 0;
                        }
                    }
                }
            }
		}

		/// <summary>
		/// Unlike NPCs, every interactable chest on the current map is opened on the same press.
		/// </summary>
		void CheckIfOpeningChest()
		{
			if (Database.Chests.ContainsKey(Globals.CurrentMap.Name))
			{
				foreach (var chest in Database.Chests[Globals.CurrentMap.Name])
				{
                    if(chest.CanInteractWith)
                    {
                        chest.Open(this);
                    }
				}
			}
		}

		/// <summary>
		/// Dialog triggers on the current map are activated before tile triggers, and every trigger
		/// that can be interacted with fires.
		/// </summary>
		void CheckIfOnTrigger()
		{
			if (Database.Triggers.ContainsKey(Globals.CurrentMap.Name))
			{
				foreach(var trigger in Database.Triggers[Globals.CurrentMap.Name].OfType<DialogTrigger>())
                {
                    if(trigger.CanInteractWith)
                    {
                        trigger.OnActivate(this);
                    }
                }

                foreach(var trigger in Database.Triggers[Globals.CurrentMap.Name].OfType<TileTrigger>())
                {
                    if(trigger.CanInteractWith)
                    {
                        trigger.OnActivate(this);
                    }
                }
			}
		}

		/// <summary>
		/// Restarts the region-name fade from fully transparent. It is registered with Globals in
		/// the constructor.
		/// </summary>
		public void OnMapChange()
		{
            _regionNameFadeIn = true;
            _regionNameOnScreenTime = 0;
            _regionNameOpacity = 0f;
        }

        /// <summary>
        /// The list is kept by reference, so the Clear calls in the button handlers also empty the
        /// caller's list when the dialog is dismissed.
        /// </summary>
        public override void ShowDialog(List<string> forcedDialog)
        {
            _forcedDialogVisible = true;
            _forcedDialog = forcedDialog;
        }
    }
}
