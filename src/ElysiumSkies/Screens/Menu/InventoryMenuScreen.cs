/*
 * Shows the player's weapons, armor, shields or items as a paged list of six rows, and lets the
 * player equip gear or use items from the menu. OnOpen builds the controls and the row hit
 * rectangles, and must run before Update or Draw because it creates the lists they read. Update
 * passes input to the back button, the controls and the rows, then refreshes the HP and MP bars.
 * Draw renders the tiled background, the controls, the heading and the attack and defense figures,
 * and then the current page of the chosen list. The category buttons and arrows set
 * _inventoryState, _currentPage and _pageCount, which DrawItems and SelectItem both read to pick
 * the same slice of the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.Screens;
using ElysiumSkies.Common.Sprites;
using ElysiumSkies.Common.UI;

namespace ElysiumSkies.Screens.Menu {
	public class InventoryMenuScreen : Screen {
		public override string Name => ScreenNames.Menu.Inventory;

		private Button _backButton;

		/// <summary>
		/// Rows per page. It is also the number of row hit rectangles, so a touched row index plus
		/// _currentPage times this value gives the item's position in the active list.
		/// </summary>
		private int _itemsPerPage = 6;
		/// <summary>
		/// Zero-based index of the page on display. The arrows keep it between 0 and _pageCount.
		/// </summary>
		private int _currentPage;
		/// <summary>
		/// Holds the highest reachable page index rather than a count, as the category buttons
		/// compute it as (count - 1) / _itemsPerPage.
		/// </summary>
		private int _pageCount;

		/// <summary>
		/// One screen-adjusted touch rectangle per row, in the same top-to-bottom order as
		/// DrawItems lays out the entries.
		/// </summary>
		private List<Rectangle> _itemBounds;
		private List<string> _items;

		/// <summary>
		/// Update and draw order follows insertion order. Named entries are found with Single and a
		/// name prefix, which throws unless exactly one control matches.
		/// </summary>
		private List<UserInterfaceControl> _controls;

		// ItemState has 4 states, 0 = Weapon, 1 = Armor, 2 = Shield, 3 = Items
		private int _inventoryState;

		/// <summary>
		/// Both properties look the asset up in Database on every access rather than caching it.
		/// </summary>
		private SpriteFont _font => Database.Fonts[FontNames.LuminariSmall];
		private Texture2D _stoneTile => Database.Textures[TextureNames.StoneTile];

		public override void OnOpen() {
			_items = new List<string>();
			_controls = new List<UserInterfaceControl>();
			_itemBounds = new List<Rectangle>();

			var x = 96;
			var y = 256;
			var height = 72;

			// Builds rows at y = 256, 328, 400, 472, 544 and 616, each 575 by 72, before
			// AdjustForScreen. DrawItems uses the same 256 start and 72 step, so taps line up with
			// the drawn rows.
			for (int i = 0; i < _itemsPerPage; i++) {
				var itemBounds = new Rectangle(
					x,
					y,
					575,
					height
				).AdjustForScreen();

				_itemBounds.Add(itemBounds);

				y += height;
			}

			// Init buttons
			var backButtonTexture = Database.Textures[TextureNames.BackButton];

			var backButtonX = 16;
			var backButtonY = 16;

			var backButtonPosition = new Vector2(
				backButtonX,
				backButtonY
			);

			// The back button returns to the Stats screen.
			_backButton = new Button(backButtonTexture, backButtonTexture, _font, backButtonPosition) {
				OnClick = (button) => { ScreenManager.ChangeScreen(ScreenNames.Menu.Stats); },
				HasShadow = true
			};

			// Init controls
			_controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Backpack) {
				Position = new Vector2(8, 1088),
				IconScale = 0.7f,
				IconOffset = new Vector2(14, 12),
				BackgroundColor = Color.MediumPurple,
				IsToggled = true,
				OnClick = (b) => {
					// The bottom row of five gem buttons switches between menu screens. This one
					// targets the Inventory screen itself and starts toggled to mark it as the
					// current screen.
					ScreenManager.ChangeScreen(ScreenNames.Menu.Inventory);
				}
			});

			_controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Map) {
				Position = new Vector2(149, 1088),
				IconScale = 0.7f,
				IconOffset = new Vector2(14, 12),
				BackgroundColor = Color.MediumPurple,
				OnClick = (b) => {
					ScreenManager.ChangeScreen(ScreenNames.Menu.Map);
				}
			});

			_controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.SpellBook) {
				Position = new Vector2(290, 1088),
				IconScale = 0.7f,
				IconOffset = new Vector2(14, 12),
				BackgroundColor = Color.MediumPurple,
				OnClick = (b) => {
					ScreenManager.ChangeScreen(ScreenNames.Menu.Magic);
				}
			});

			_controls.Add(new GemButton( GemButtonColor.White,GemButtonType.Small, UIIcons.Merit) {
				Position = new Vector2(431, 1088),
				IconScale = 0.7f,
				IconOffset = new Vector2(14, 12),
				BackgroundColor = Color.MediumPurple,
				OnClick = (b) => {
					ScreenManager.ChangeScreen(ScreenNames.Menu.Merits);
				}
			});

			_controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Settings) {
				Position = new Vector2(572, 1088),
				IconScale = 0.7f,
				IconOffset = new Vector2(14, 12),
				BackgroundColor = Color.MediumPurple,
				OnClick = (b) => {
					ScreenManager.ChangeScreen(ScreenNames.Menu.Settings);
				}
			});

			// The parchment panel is added after the bottom buttons and before the list buttons,
			// so it is drawn over the former and under the latter.
			_controls.Add(new GemPanel(
				GemPanelType.Parchment,
				new Vector2(64, 160),
				new Vector2(640, 640)
			));

			// The four category buttons share the "btnInventory" name prefix. Each click untoggles
			// every control with that prefix and then toggles itself, so one category stays
			// highlighted. It also resets to page 0 and recomputes the last page index for its own
			// list.
			_controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Dagger) {
				Name = $"btnInventory_Weapon",
				Position = new Vector2(128, 120),
				IconScale = 0.5f,
				BackgroundColor = Color.Silver,
				Scale = 1f,
				IsToggled = true,
				OnClick = (button) => {
					// 0 selects weapons in DrawItems and SelectItem.
					_inventoryState = 0;

					foreach (var control in _controls.Where(b => b.Name.StartsWith($"btnInventory"))) {
						control.As<GemButton>().IsToggled = false;
					}

					button.IsToggled = true;
					_currentPage = 0;
					// Integer division: 13 weapons gives 12 / 6 = 2, so the right arrow can reach
					// pages 0, 1 and 2. Six or fewer give 0, a single page.
					_pageCount = (Globals.Player.Weapons.Count - 1) / _itemsPerPage;
				}
			});

			_controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Clothes) {
				Name = $"btnInventory_Armor",
				Position = new Vector2(254, 120),
				IconScale = 0.5f,
				BackgroundColor = Color.Silver,
				Scale = 1f,
				OnClick = (button) => {
					_inventoryState = 1;

					foreach (var control in _controls.Where(b => b.Name.StartsWith($"btnInventory"))) {
						control.As<GemButton>().IsToggled = false;
					}

					button.IsToggled = true;
					_currentPage = 0;
					// An empty list gives (0 - 1) / 6, which C# truncates toward zero to 0, so an
					// empty category still has a single page 0.
					_pageCount = (Globals.Player.Armor.Count - 1) / _itemsPerPage;
				}
			});

			_controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.WoodenShield) {
				Name = $"btnInventory_Shields",
				Position = new Vector2(380, 120),
				IconScale = 0.5f,
				BackgroundColor = Color.Silver,
				Scale = 1f,
				OnClick = (button) => {
					_inventoryState = 2;

					foreach (var control in _controls.Where(b => b.Name.StartsWith($"btnInventory"))) {
						control.As<GemButton>().IsToggled = false;
					}

					button.IsToggled = true;
					_currentPage = 0;
					_pageCount = (Globals.Player.Shields.Count - 1) / _itemsPerPage;
				}
			});

			_controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Backpack) {
				Name = $"btnInventory_Items",
				Position = new Vector2(506, 120),
				IconScale = 0.5f,
				BackgroundColor = Color.Silver,
				Scale = 1f,
				OnClick = (button) => {
					_inventoryState = 3;

					foreach (var control in _controls.Where(b => b.Name.StartsWith($"btnInventory"))) {
						control.As<GemButton>().IsToggled = false;
					}

					button.IsToggled = true;
                    _currentPage = 0;
                    // 3 selects the consumable items list, which uses the same paging as the
                    // equipment lists.
                    _pageCount = (Globals.Player.Items.Count - 1) / _itemsPerPage;
				}
			});

			_controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.LeftArrow) {
				Position = new Vector2(64, 768),
				IconScale = 0.5f,
				BackgroundColor = Color.Silver,
				Scale = 1f,
				OnClick = (button) => {
					// Left arrow: steps back one page and clamps at 0.
					_currentPage--;
					if (_currentPage < 0) {
						_currentPage = 0;
					}
				}
			});

			_controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.RightArrow) {
				Position = new Vector2(576, 768),
				IconScale = 0.5f,
				BackgroundColor = Color.Silver,
				Scale = 1f,
				OnClick = (button) => {
					// Right arrow: clamps at the last page index. With 13 weapons, a press on page
					// 2 gives 3, which is pulled back to 2.
					_currentPage++;
					if (_currentPage >= _pageCount) {
						_currentPage = _pageCount;
					}
				}
			});

			// Value and Maximum are taken when the screen opens. Update rewrites only Value each
			// frame, so the maximums stay as they were at open.
			_controls.Add(new GemProgress(GemProgressColor.Red, new Vector2(176, 928), 458) {
				Name = "progressHealth",
				Value = Globals.Player.HP,
				Maximum = Globals.Player.MaxHP
			});

			_controls.Add(new GemProgress(GemProgressColor.Purple, new Vector2(176, 992), 458) {
				Name = "progressMagic",
				Value = Globals.Player.MP,
				Maximum = Globals.Player.MaxMP
			});

			_controls.Add(new GemIcon(UIIcons.Heart, new Vector2(144, 912), true));
			_controls.Add(new GemIcon(UIIcons.Elixir, new Vector2(144, 976), true));

			// Each equipment button's icon becomes the equipped piece's name with spaces removed.
			// That is the same atlas key DrawItems uses, so "Iron Sword" maps to "IronSword". The
			// Items button keeps its Backpack icon.
			_controls.Single(b => b.Name.StartsWith($"btnInventory_Weapon")).As<GemButton>().ChangeIcon(Globals.Player.WeaponEquipped.Name.Replace(" ", ""));
			_controls.Single(b => b.Name.StartsWith($"btnInventory_Armor")).As<GemButton>().ChangeIcon(Globals.Player.ArmorEquipped.Name.Replace(" ", ""));
			_controls.Single(b => b.Name.StartsWith($"btnInventory_Shields")).As<GemButton>().ChangeIcon(Globals.Player.ShieldEquipped.Name.Replace(" ", ""));

			// Calling Click runs the weapon button's OnClick, which sets state 0, page 0 and
			// _pageCount. Without it _pageCount would stay 0 and the right arrow could not move
			// past the first page.
			_controls.Single(b => b.Name.StartsWith($"btnInventory_Weapon")).As<GemButton>().Click();
		}

		public override void Update(GameTime gameTime) {
			Database.Update(gameTime);

			// The back button sits outside _controls, so it is updated and drawn separately.
			_backButton.Update(gameTime, Input);

			foreach (var form in _controls) {
				form.Update(gameTime, Input);
			}

			// Row taps are checked after the controls have handled the same frame's input.
			UpdateSelectedItem(gameTime);

			_controls.Single(b => b.Name.StartsWith($"progressHealth")).As<GemProgress>().Value = Globals.Player.HP;
			_controls.Single(b => b.Name.StartsWith($"progressMagic")).As<GemProgress>().Value = Globals.Player.MP;
		}

		private void UpdateSelectedItem(GameTime gameTime) {
			// A row counts as selected when a touch is released inside its rectangle. The index
			// passed on is the row's position on the current page, not its index in the list.
			for (int i = 0; i < _itemBounds.Count; i++) {
				var bounds = _itemBounds[i];

				if (Input.Touch.IsReleased(bounds)) {
					SelectItem(i);
				}
			}
		}

		public override void Draw(GameTime gameTime) {
			// Everything is drawn into the screen's RenderTarget, and Flush is called after the
			// batch ends.
			GraphicsDevice.SetRenderTarget(RenderTarget);
			GraphicsDevice.Clear(Color.Black);

			// Deferred sorting draws sprites in call order, so each later call paints over earlier
			// ones. The back button comes last and ends up on top.
			SpriteBatch.Begin(
				SpriteSortMode.Deferred,
				BlendState.NonPremultiplied
			);

			DrawBackground();
			DrawControls(gameTime);
			DrawText(gameTime);
			DrawItems(gameTime);

			// Draw the UI parts
			_backButton.Draw(gameTime, SpriteBatch);

			SpriteBatch.End();

			Flush(gameTime);
		}

		public void DrawBackground() {
			// The tile color comes from GetTimeOfDayColor, so the background tint follows the time
			// of day.
			var colorOfDay = GetTimeOfDayColor();

			// Tiles start at 0,0 and repeat until x or y reaches Width or Height, so the last
			// column and row may run past the edge.
			for (int y = 0; y < Height; y += _stoneTile.Height) {
				for (int x = 0; x < Width; x += _stoneTile.Width) {
					SpriteBatch.Draw(_stoneTile, new Vector2(x, y), colorOfDay);
				}
			}
		}

		private void DrawControls(GameTime gameTime) {
			foreach (var control in _controls) {
				control.Draw(gameTime, SpriteBatch);
			}
		}

		private void DrawText(GameTime gameTime) {
			var heading = "Inventory";
			var headingSize = _font.MeasureString(heading);
			// Centers the heading on the virtual width, using the measured string width.
			var headingPosition = new Vector2(Globals.VirtualWidth / 2f - headingSize.X / 2, 16);

			// Drop shadow: the same text is drawn 2 pixels down and right in 75% black first, then
			// the colored text on top. The attack and defense numbers below use the same pattern.
			SpriteBatch.DrawString(
				_font,
				heading,
				headingPosition + new Vector2(2, 2),
				Color.Black.WithOpacity(0.75f)
			);

			SpriteBatch.DrawString(
				_font,
				heading,
				headingPosition,
				Color.LightBlue
			);

			// Draw equipped items

			var iconSheet = Database.Icons;
			var player = Globals.Player;

			// Attack goes at x 224 with the Sword01 icon, and defense at x 416 with the Wood01
			// icon. Each number is drawn 72 pixels to the right of its 64-pixel icon.
			var x = 224f;
			var y = 796;

			var icon = new Rectangle(
				(int) x,
				y,
				64,
				64
			);

			SpriteBatch.Draw(
				iconSheet.Texture,
				icon,
				iconSheet[IconNames.Sword01],
				Color.White
			);

			SpriteBatch.DrawString(
				_font,
				$"{player.Attack}",
				new Vector2(x + 74, y + 2),
				Color.Black.WithOpacity(0.75f)
			);

			SpriteBatch.DrawString(
				_font,
				$"{player.Attack}",
				new Vector2(x + 72, y),
				Color.White
			);

			x = 416f;

			icon = new Rectangle(
				(int) x,
				y,
				64,
				64
			);

			SpriteBatch.Draw(
				iconSheet.Texture,
				icon,
				iconSheet[IconNames.Wood01],
				Color.White
			);

			SpriteBatch.DrawString(
				_font,
				$"{player.Defense}",
				new Vector2(x + 74, y + 2),
				Color.Black.WithOpacity(0.75f)
			);

			SpriteBatch.DrawString(
				_font,
				$"{player.Defense}",
				new Vector2(x + 72, y),
				Color.White
			);
		}

		private void DrawItems(GameTime gameTime) {
			// Draw Icons
			var font = _font;

			// Icons sit at x 120 with names at x 184, and rows step down 72 from y 256 to match
			// the row rectangles.
			var x = 120;
			var y = 256;
			var height = 72;

			// inventory state:
			// 0 = Weapon
			// 1 = Armor
			// 2 = Shield
			// 3 = Items
			var itemPage = _currentPage * _itemsPerPage;			

			if (_inventoryState == 0) {
				foreach (var weapon in Globals.Player.Weapons.Skip(itemPage).Take(_itemsPerPage)) {
                    // The equipped piece is named in blue and the rest in black. Consumables in
                    // state 3 are always black.
                    var color = weapon.IsEquipped ? Color.Blue : Color.Black;
                    var atlas = Database.UserInterfaceTextureAtlases[TextureNames.UIIcons];
		            // The atlas is looked up by the name with spaces stripped, so each name needs
		            // a matching entry in the UI icon atlas.
		            var source = atlas[weapon.Name.Replace(" ", "")];
					var icon = new Rectangle(
						x,
						y + 2,
						64,
						64
					);

					SpriteBatch.Draw(
                        atlas.Texture,
						icon,
						source,
						Color.White
					);

                    SpriteBatch.DrawString(font, weapon.Name, new Vector2(x + 64, y), color);

					y += height;
				}
			}

			if (_inventoryState == 1) {
				foreach (var armor in Globals.Player.Armor.Skip(itemPage).Take(_itemsPerPage)) {
                    var color = armor.IsEquipped ? Color.Blue : Color.Black;

					var atlas = Database.UserInterfaceTextureAtlases[TextureNames.UIIcons];
					var source = atlas[armor.Name.Replace(" ", "")];
					var icon = new Rectangle(
						x,
						y + 2,
						64,
						64
					);

					SpriteBatch.Draw(
						atlas.Texture,
						icon,
						source,
						Color.White
					);

                    SpriteBatch.DrawString(font, armor.Name, new Vector2(x + 64, y), color);

					y += height;
				}
			}

			if (_inventoryState == 2) {
				foreach (var shield in Globals.Player.Shields.Skip(itemPage).Take(_itemsPerPage)) {
                    var color = shield.IsEquipped ? Color.Blue : Color.Black;

					var atlas = Database.UserInterfaceTextureAtlases[TextureNames.UIIcons];
					var source = atlas[shield.Name.Replace(" ", "")];
					var icon = new Rectangle(
						x,
						y + 2,
						64,
						64
					);

					SpriteBatch.Draw(
						atlas.Texture,
						icon,
						source,
						Color.White
					);

                    SpriteBatch.DrawString(font, shield.Name, new Vector2(x + 64, y), color);

					y += height;
				}
			}

			if (_inventoryState == 3) {
				foreach (var item in Globals.Player.Items.Skip(itemPage).Take(_itemsPerPage)) {
					var atlas = Database.UserInterfaceTextureAtlases[TextureNames.UIIcons];
					var source = atlas[item.Name.Replace(" ", "")];
					var icon = new Rectangle(
						x,
						y + 2,
						64,
						64
					);

					SpriteBatch.Draw(
                        atlas.Texture,
						icon,
						source,
						Color.White
					);

					SpriteBatch.DrawString(font, item.Name, new Vector2(x + 64, y), Color.Black);

					y += height;
				}
			}
		}

		/// <summary>
		/// Rebuilds the same page slice as DrawItems, so the row index points at the entry drawn in
		/// that row.
		/// </summary>
		private void SelectItem(int index) {
			var itemPage = _currentPage * _itemsPerPage;

			if (_inventoryState == 0) {
				var weapons = Globals.Player.Weapons.Skip(itemPage).Take(_itemsPerPage).ToList();

				// Ignores a tap on an empty row. With 13 weapons, page 2 holds one entry, so a tap
				// on rows 1 to 5 does nothing.
				if (weapons.Count == 0 || index >= weapons.Count) {
					return;
				}

				// The current piece is unequipped before the tapped one is marked. Tapping the
				// piece that is already equipped clears it and then sets it again, so it stays
				// equipped.
				Globals.Player.WeaponEquipped.IsEquipped = false;

				weapons[index].IsEquipped = true;

				// The button icon is read back from WeaponEquipped after the flags change, so it
				// shows whatever that property now returns.
				_controls.Single(b => b.Name.StartsWith($"btnInventory_Weapon")).As<GemButton>().ChangeIcon(Globals.Player.WeaponEquipped.Name.Replace(" ", ""));

				// Recomputes the player's stats so the attack and defense figures from DrawText
				// reflect the new gear on the next frame.
				Globals.Player.UpdateStats();
			}

			if (_inventoryState == 1) {
				var armors = Globals.Player.Armor.Skip(itemPage).Take(_itemsPerPage).ToList();

				if (armors.Count == 0 || index >= armors.Count) {
					return;
				}

				Globals.Player.ArmorEquipped.IsEquipped = false;

				armors[index].IsEquipped = true;

				_controls.Single(b => b.Name.StartsWith($"btnInventory_Armor")).As<GemButton>().ChangeIcon(Globals.Player.ArmorEquipped.Name.Replace(" ", ""));

                Globals.Player.UpdateStats();
			}

			if (_inventoryState == 2) {
				var shields = Globals.Player.Shields.Skip(itemPage).Take(_itemsPerPage).ToList();

				if (shields.Count == 0 || index >= shields.Count) {
					return;
				}

				Globals.Player.ShieldEquipped.IsEquipped = false;

				shields[index].IsEquipped = true;

				_controls.Single(b => b.Name.StartsWith($"btnInventory_Shields")).As<GemButton>().ChangeIcon(Globals.Player.ShieldEquipped.Name.Replace(" ", ""));

				Globals.Player.UpdateStats();
			}

			if (_inventoryState == 3) {
				var items = Globals.Player.Items.Skip(itemPage).Take(_itemsPerPage).ToList();

				if (items.Count == 0 || index >= items.Count) {
					return;
				}

				var item = items[index];

				// Only items allowed from the menu are used, and they are applied to the player
				// and removed from the list. Later items then shift up one position, so the tapped
				// row shows the next item on the next draw. Other items ignore the tap.
				if (item.CanUseFromMenu) {
					item.Use(Globals.Player);
					Globals.Player.Items.Remove(item);
				}
			}
		}
	}
}
