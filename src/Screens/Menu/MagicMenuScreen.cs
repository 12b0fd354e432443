/*
 * Shows the player's spells in pages of six rows, filtered by All, Field or Combat tabs, and lets
 * a tap on a row cast a field spell on the player. OnOpen builds the controls and the six row hit
 * rectangles, then clicks the All tab so that the filter flags and page count are set before the
 * first frame. Update runs the controls, refreshes the HP and MP bars and passes a released row
 * index to SelectSpell. Draw renders the page through DrawItemList. SelectSpell and DrawItemList
 * rebuild the same filtered, paged list from the three flags and _currentPage, so a row index
 * picks the spell drawn in that row.
 */
using ElysiumSkies.Common.Audio;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.UI;
using ElysiumSkies.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using System.Linq;

namespace ElysiumSkies.Common.Screens.Menu
{
    public class MagicMenuScreen : Screen
    {
        /// <summary>
        /// Zero-based index of the page being shown and tapped. The tab handlers reset it to 0, and
        /// the arrow buttons keep it between 0 and _pageCount.
        /// </summary>
        private int _currentPage;
        /// <summary>
        /// Holds the index of the last page, not the number of pages. The tab handlers compute it
        /// as (filtered count - 1) / _itemsPerPage, so six spells give 0 and seven give 1.
        /// </summary>
        private int _pageCount;
        /// <summary>
        /// Sets both the number of row hit areas built in OnOpen and the page size used by
        /// SelectSpell and DrawItemList, so a change here moves all of them together.
        /// </summary>
        private int _itemsPerPage = 6;
        private Button _backButton;

        /// <summary>
        /// The tab handlers set exactly one of these three flags. SelectSpell and DrawItemList test
        /// each one in a separate if, so the active flag picks the spell filter.
        /// </summary>
        private bool _allSelected;
        private bool _fieldSelected;
        private bool _combatSelected;

        /// <summary>
        /// Every control is drawn in list order, so later entries draw over earlier ones. The tab
        /// buttons are found by name prefix and the progress bars by exact name, so those names
        /// must stay unique.
        /// </summary>
        private List<UserInterfaceControl> _controls;

        public override string Name => ScreenNames.Menu.Magic;

        private SpriteFont _font => Database.Fonts[FontNames.LuminariSmall];
        private Texture2D _stoneTile => Database.Textures[TextureNames.StoneTile];

        /// <summary>
        /// One hit rectangle per row, in the same top-to-bottom order as the rows drawn by
        /// DrawItemList. The list index is passed to SelectSpell as the row number.
        /// </summary>
        private List<Rectangle> _itemBounds;

        public override void OnOpen()
        {
            _controls = new List<UserInterfaceControl>();

            _itemBounds = new List<Rectangle>();

            // The rows start at y 256 and step down by 72, the same start and step DrawItemList
            // uses, so hit area i lines up with drawn row i.
            var itemX = 96;
            var itemY = 256;
            var itemW = 575;
            var itemH = 72;

            for (int i = 0; i < _itemsPerPage; i++)
            {
                var bounds = new Rectangle(itemX, itemY, itemW, itemH).AdjustForScreen();

                _itemBounds.Add(bounds);

                itemY += itemH;
            }

            var backButtonTexture = Database.Textures[TextureNames.BackButton];
            var backButtonX = 16;
            var backButtonY = 16;
            var backButtonPosition = new Vector2(backButtonX, backButtonY);

            // The same texture serves for both button states. A click returns to the Stats screen.
            _backButton = new Button(backButtonTexture, backButtonTexture, _font, backButtonPosition)
            {
                HasShadow = true,
                OnClick = button =>
                {
                    ScreenManager.ChangeScreen(ScreenNames.Menu.Stats);
                }
            };


            // --
            // Buttons
            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Backpack)
            {
                Position = new Vector2(8, 1088),
                IconScale = 0.7f,
                IconOffset = new Vector2(14, 12),
                BackgroundColor = Color.MediumPurple,
                OnClick = button => { ScreenManager.ChangeScreen(ScreenNames.Menu.Inventory); }
            });

            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Map)
            {
                Position = new Vector2(149, 1088),
                IconScale = 0.7f,
                IconOffset = new Vector2(14, 12),
                BackgroundColor = Color.MediumPurple,
                OnClick = button => { ScreenManager.ChangeScreen(ScreenNames.Menu.Map); }
            });

            // This button is toggled because it stands for this screen. Clicking it asks the
            // ScreenManager for the Magic screen again.
            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.SpellBook)
            {
                Position = new Vector2(290, 1088),
                IconScale = 0.7f,
                IconOffset = new Vector2(14, 12),
                BackgroundColor = Color.MediumPurple,
                IsToggled = true,
                OnClick = button => { ScreenManager.ChangeScreen(ScreenNames.Menu.Magic); }
            });

            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Merit)
            {
                Position = new Vector2(431, 1088),
                IconScale = 0.7f,
                IconOffset = new Vector2(14, 12),
                BackgroundColor = Color.MediumPurple,
                OnClick = button => { ScreenManager.ChangeScreen(ScreenNames.Menu.Merits); }
            });

            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Settings)
            {
                Position = new Vector2(572, 1088),
                IconScale = 0.7f,
                IconOffset = new Vector2(14, 12),
                BackgroundColor = Color.MediumPurple,
                OnClick = button => { ScreenManager.ChangeScreen(ScreenNames.Menu.Settings); }
            });


            // --
            // Panels
            _controls.Add(new GemPanel(GemPanelType.Parchment, new Vector2(64, 160), new Vector2(640, 640))
            {
            });


            // The three tab buttons share the "btnMagic" name prefix. Each handler clears the
            // toggle on every control whose name has that prefix, so any control given that prefix
            // must be a GemButton, or the cast fails.
            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.SpellBook)
            {
                Name = "btnMagic_All",
                Position = new Vector2(128, 120),
                IconScale = 0.5f,
                BackgroundColor = Color.Silver,
                Scale = 1f,
                IsToggled = true,
                OnClick = button =>
                {
                    _allSelected = true;
                    _fieldSelected = false;
                    _combatSelected = false;

                    // Clears all three tabs first. The next step then toggles only the clicked
                    // one, which keeps a single tab lit.
                    foreach (var b in _controls.Where(b => b.Name.StartsWith("btnMagic")))
                    {
                        ((GemButton)b).IsToggled = false;
                    }

                    button.IsToggled = true;

                    // Resets to the first page, because the old page index may lie past the end of
                    // the newly filtered list.
                    _currentPage = 0;
                    // Integer division rounds down. For 13 spells, 12 / 6 = 2. The right arrow
                    // clamps to this value, so pages 0, 1 and 2 are reachable, and page 2 skips 12
                    // and shows one spell.
                    _pageCount = (Globals.Player.Spells.Count - 1) / _itemsPerPage;
                }
            });

            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Field)
            {
                Name = "btnMagic_Field",
                Position = new Vector2(254, 120),
                IconScale = 0.5f,
                BackgroundColor = Color.Silver,
                Scale = 1f,
                OnClick = button =>
                {
                    _allSelected = false;
                    _fieldSelected = true;
                    _combatSelected = false;

                    foreach (var b in _controls.Where(b => b.Name.StartsWith("btnMagic")))
                    {
                        ((GemButton)b).IsToggled = false;
                    }

                    button.IsToggled = true;

                    _currentPage = 0;
                    // With no field spells, (0 - 1) / 6 is 0 because C# integer division truncates
                    // toward zero. That gives one empty page rather than a negative page count.
                    _pageCount = (Globals.Player.Spells.Count(z => z.IsField) - 1) / _itemsPerPage;
                }
            });

            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.Combat)
            {
                Name = "btnMagic_Combat",
                Position = new Vector2(380, 120),
                IconScale = 0.5f,
                BackgroundColor = Color.Silver,
                Scale = 1f,
                OnClick = button =>
                {
                    _allSelected = false;
                    _fieldSelected = false;
                    _combatSelected = true;

                    foreach (var b in _controls.Where(b => b.Name.StartsWith("btnMagic")))
                    {
                        ((GemButton)b).IsToggled = false;
                    }

                    button.IsToggled = true;

                    _currentPage = 0;
                    // Counts every spell flagged as combat, including spells also flagged as
                    // field, since the same IsCombat filter is used in SelectSpell and
                    // DrawItemList.
                    _pageCount = (Globals.Player.Spells.Count(z => z.IsCombat) - 1) / _itemsPerPage;
                }
            });



            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.LeftArrow)
            {
                Position = new Vector2(64, 768),
                IconScale = 0.5f,
                BackgroundColor = Color.Silver,
                Scale = 1f,
                OnClick = button =>
                {
                    // The decrement is undone at page 0, so pressing left on the first page leaves
                    // it unchanged.
                    _currentPage--;

                    if (_currentPage < 0)
                    {
                        _currentPage = 0;
                    }
                }
            });

            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.RightArrow)
            {
                Position = new Vector2(576, 768),
                IconScale = 0.5f,
                BackgroundColor = Color.Silver,
                Scale = 1f,
                OnClick = button =>
                {
                    _currentPage++;

                    // The >= test clamps to the last page index. When _pageCount is 0, a press
                    // raises the page to 1 and this sets it straight back to 0.
                    if (_currentPage >= _pageCount)
                    {
                        _currentPage = _pageCount;
                    }
                }
            });

            // Maximum is set only here, when the screen opens. Update refreshes Value every frame,
            // but a later change to MaxHP or MaxMP is not picked up while the screen stays open.
            _controls.Add(new GemProgress(GemProgressColor.Red, new Vector2(176, 928), 458)
            {
                Name = "progressHealth",
                Value = Globals.Player.HP,
                Maximum = Globals.Player.MaxHP
            });

            _controls.Add(new GemProgress(GemProgressColor.Purple, new Vector2(176, 992), 458)
            {
                Name = "progressMagic",
                Value = Globals.Player.MP,
                Maximum = Globals.Player.MaxMP
            });

            _controls.Add(new GemIcon(UIIcons.Heart, new Vector2(144, 912), true));
            _controls.Add(new GemIcon(UIIcons.Elixir, new Vector2(144, 976), true));

            // Single throws unless exactly one control name starts with "btnMagic_All". Click runs
            // its OnClick, which sets _allSelected and _pageCount. Without this call all three
            // flags stay false and no list is drawn or selectable.
            _controls.Single(b => b.Name.StartsWith("btnMagic_All")).As<GemButton>().Click();
        }

        public override void Update(GameTime gameTime)
        {
            Database.Update(gameTime);

            // The back button is kept outside _controls, so it is updated and drawn on its own
            // path.
            _backButton.Update(gameTime, Input);

            foreach(var control in _controls)
            {
                control.Update(gameTime, Input);
            }

            // The bars are looked up by name each frame and take the current HP and MP. A spell
            // cast during SelectSpell therefore shows on the bars in the following frame.
            _controls.Single(b => b.Name.StartsWith("progressHealth")).As<GemProgress>().Value = Globals.Player.HP;
            _controls.Single(b => b.Name.StartsWith("progressMagic")).As<GemProgress>().Value = Globals.Player.MP;

            // All six rows are checked even when the page holds fewer spells. SelectSpell ignores
            // an index past the end of the page.
            for(int i = 0; i < _itemBounds.Count; i++)
            {
                var bounds = _itemBounds[i];
                if (Input.Touch.IsReleased(bounds))
                {
                    SelectSpell(i);
                }
            }
        }

        private void SelectSpell(int index)
        {
            // Converts the page to an offset into the filtered list. For example, on page 1 a tap
            // on row 2 skips 6 and takes element 2, which is the ninth spell in the filter.
            var skip = (_currentPage * _itemsPerPage);

            // The three branches use separate ifs, not else-if. Only one flag is true at a time,
            // so only one branch runs.
            if (_allSelected)
            {
                var list = Globals.Player.Spells.Skip(skip).Take(_itemsPerPage).ToList();

                // A tap on an empty row past the end of a short page returns here without casting
                // and without calling UpdateStats.
                if (list.Count == 0 || index >= list.Count)
                {
                    return;
                }

                var item = list[index];

                // Only field spells can be cast from this menu, with the player as both caster and
                // target. A field spell that costs more than the current MP, or any non-field
                // spell, gets a shake and the invalid sound instead.
                if(item.IsField)
                {
                    if(Globals.Player.MP >= item.Cost)
                    {
                        item.Use(Globals.Player, Globals.Player);
                    }
                    else
                    {
                        Shake();
                        Database.AudioManager.PlaySoundEffect(SoundEffectNames.Invalid);
                    }
                }
                else
                {
                    Shake();
                    Database.AudioManager.PlaySoundEffect(SoundEffectNames.Invalid);
                }
                // Called after every tap on an existing row, whether or not the spell was cast.
                Globals.Player.UpdateStats();
            }

            if (_fieldSelected)
            {
                // The list is already filtered on IsField, so the IsField test below always
                // passes. Here the only reason to refuse a spell is MP below its cost.
                var list = Globals.Player.Spells.Where(x => x.IsField).Skip(skip).Take(_itemsPerPage).ToList();

                if (list.Count == 0 || index >= list.Count)
                {
                    return;
                }

                var item = list[index];

                if (item.IsField)
                {
                    if (Globals.Player.MP >= item.Cost)
                    {
                        item.Use(Globals.Player, Globals.Player);
                    }
                    else
                    {
                        Shake();
                        Database.AudioManager.PlaySoundEffect(SoundEffectNames.Invalid);
                    }
                }
                Globals.Player.UpdateStats();
            }

            if (_combatSelected)
            {
                var list = Globals.Player.Spells.Where(x => x.IsCombat).Skip(skip).Take(_itemsPerPage).ToList();

                if (list.Count == 0 || index >= list.Count)
                {
                    return;
                }

                var item = list[index];

                // In the combat list, only spells that are also field spells can be cast. A
                // combat-only spell is refused with a shake and the invalid sound.
                if (item.IsField)
                {
                    if (Globals.Player.MP >= item.Cost)
                    {
                        item.Use(Globals.Player, Globals.Player);
                    }
                    else
                    {
                        Shake();
                        Database.AudioManager.PlaySoundEffect(SoundEffectNames.Invalid);
                    }
                }
                else
                {
                    Shake();
                    Database.AudioManager.PlaySoundEffect(SoundEffectNames.Invalid);
                }
                Globals.Player.UpdateStats();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // The frame is drawn into RenderTarget and then passed to Flush after the sprite batch
            // ends.
            GraphicsDevice.SetRenderTarget(RenderTarget);
            GraphicsDevice.Clear(Color.Black);

            // Deferred sorting draws in call order, so the background is drawn first, then the
            // controls, the spell rows and the title on top.
            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            DrawBackground();

            DrawButtons(gameTime);

            DrawItemList(gameTime);

            var title = "Magic";
            var length = _font.MeasureString(title);
            // Centres the title on the virtual width. For example, a title 120 wide on a 720-wide
            // screen starts at 360 - 60 = 300.
            var x = Globals.VirtualWidth / 2f - length.X / 2f;
            var y = 16;

            // The shadow is drawn first, 2 pixels down and to the right at 75% opacity, so the
            // light blue text lands on top of it.
            SpriteBatch.DrawString(_font, title, new Vector2(x + 2, y + 2), Color.Black.WithOpacity(0.75f));
            SpriteBatch.DrawString(_font, title, new Vector2(x, y), Color.LightBlue);

            SpriteBatch.End();

            Flush(gameTime);
        }

        public void DrawBackground()
        {
            // The whole background is tinted with the time-of-day colour from GetTimeOfDayColor.
            var color = GetTimeOfDayColor();

            // Tiles the stone texture from the top-left corner in steps of its own size. The last
            // row and column can run past Width and Height when these are not exact multiples of
            // the tile size.
            for (int y = 0; y < Height; y += _stoneTile.Height)
            {
                for (int x = 0; x < Width; x += _stoneTile.Width)
                {
                    SpriteBatch.Draw(_stoneTile, new Vector2(x, y), color);
                }
            }
        }

        private void DrawButtons(GameTime gameTime)
        {
            // Controls draw in the order they were added, so the tab buttons, arrows and bars
            // added after the parchment panel appear on top of it.
            _backButton.Draw(gameTime, SpriteBatch);

            foreach (var control in _controls)
            {
                control.Draw(gameTime, SpriteBatch);
            }
        }

        private void DrawItemList(GameTime gameTime)
        {
            var font = _font;
            // The text rows start at y 256 and step by 72, the same as the hit rectangles built in
            // OnOpen. The x of 120 places the icon inside the hit area, which starts at x 96.
            var x = 120;
            var y = 256;

            var height = 72;

            var skip = (_currentPage * _itemsPerPage);

            if (_allSelected)
            {
                foreach (var item in Globals.Player.Spells.Skip(skip).Take(_itemsPerPage))
                {
                    var foreground = Color.Black;

                    // The colour checks run in sequence and each later match overrides the earlier
                    // one. Field-only is green, combat-only is red, a spell that is both ends
                    // blue, and a spell that is neither stays black.
                    if (item.IsField)
                    {
                        foreground = Color.Green;
                    }
                    if (item.IsCombat)
                    {
                        foreground = Color.Red;
                    }
                    if (item.IsField && item.IsCombat)
                    {
                        foreground = Color.Blue;
                    }

                    var icons = Database.UserInterfaceTextureAtlases[TextureNames.UIIcons];
                    // The atlas key is the spell name with its spaces removed, plus "Spell". For
                    // example, "Fire Ball" looks up "FireBallSpell", so every spell the player
                    // owns needs a matching atlas entry.
                    var source = icons[item.Name.Replace(" ", "") + "Spell"];
                    var iconDestination = new Rectangle(x, y + 2, 64, 64);

                    SpriteBatch.Draw(icons.Texture, iconDestination, source, Color.White);

                    // The name starts 64 pixels right of the row x, just past the 64-wide icon.
                    SpriteBatch.DrawStringWithShadow(font, item.Name, new Vector2(x + 64, y), foreground, Color.Black);

                    y += height;
                }
            }

            if (_fieldSelected)
            {
                // Uses the same filter, skip and take as the field branch of SelectSpell, so the
                // drawn rows match the spells that taps select.
                foreach (var item in Globals.Player.Spells.Where(z => z.IsField).Skip(skip).Take(_itemsPerPage))
                {
                    var foreground = Color.Black;

                    if (item.IsField)
                    {
                        foreground = Color.Green;
                    }
                    if (item.IsCombat)
                    {
                        foreground = Color.Red;
                    }
                    if (item.IsField && item.IsCombat)
                    {
                        foreground = Color.Blue;
                    }

                    var icons = Database.UserInterfaceTextureAtlases[TextureNames.UIIcons];
                    var source = icons[item.Name.Replace(" ", "") + "Spell"];
                    var iconDestination = new Rectangle(x, y + 2, 64, 64);

                    SpriteBatch.Draw(icons.Texture, iconDestination, source, Color.White);

                    SpriteBatch.DrawStringWithShadow(font, item.Name, new Vector2(x + 64, y), foreground, Color.Black);

                    y += height;
                }
            }

            if (_combatSelected)
            {
                // Keeps the combat filter in step with SelectSpell. A spell flagged as both field
                // and combat appears here in blue.
                foreach (var item in Globals.Player.Spells.Where(z => z.IsCombat).Skip(skip).Take(_itemsPerPage))
                {
                    var foreground = Color.Black;

                    if (item.IsField)
                    {
                        foreground = Color.Green;
                    }
                    if (item.IsCombat)
                    {
                        foreground = Color.Red;
                    }
                    if (item.IsField && item.IsCombat)
                    {
                        foreground = Color.Blue;
                    }

                    var icons = Database.UserInterfaceTextureAtlases[TextureNames.UIIcons];
                    var source = icons[item.Name.Replace(" ", "") + "Spell"];
                    var iconDestination = new Rectangle(x, y + 2, 64, 64);

                    SpriteBatch.Draw(icons.Texture, iconDestination, source, Color.White);

                    SpriteBatch.DrawStringWithShadow(font, item.Name, new Vector2(x + 64, y), foreground, Color.Black);

                    y += height;
                }
            }
        }
    }
}
