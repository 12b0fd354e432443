/*
 * Shows the art gallery as pages of six pieces. CreatePages builds pieces from two fixed tables,
 * monsters and backdrops, reading each piece's unlocked state from ArtGalleryPieces.Unlocked, and
 * AddPages splits each kind into pages under its own header. OnOpen rebuilds the pages and lays
 * out six slots. It keeps the current page only when returning from ArtGalleryViewScreen, and it
 * creates the back and arrow buttons. Each frame, Update handles the buttons and then checks for a
 * released tap on an unlocked piece, which opens that piece. Draw paints a stone background, the
 * header, the pieces, the controls and the page counter into the render target, then calls Flush.
 */
using System.Collections.Generic;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Extensions;
using ElysiumSkies.Common.UI;
using ElysiumSkies.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Common.Screens.Title
{
    /// <summary>
    /// The art gallery: the monsters and battle backdrops, six to a page. A locked piece shows as a
    /// dark shape and does nothing when tapped; an unlocked one opens in ArtGalleryViewScreen.
    /// </summary>
    public class ArtGalleryScreen : Screen
    {
        #region Variables
        /// <summary>
        /// Also the number of slots OnOpen builds, so no page can hold more items than there are
        /// slots to draw or tap.
        /// </summary>
        public const int ItemsPerPage = 6;

        /// <summary>
        /// The monster pieces, keyed as in ArtGalleryPieces, with the enemy each one shows.
        /// </summary>
        private static readonly (string Key, EnemyNames Enemy)[] _monsters = new[]
        {
            (ArtGalleryPieces.Monsters.Bat, EnemyNames.Bat),
            (ArtGalleryPieces.Monsters.VampireBat, EnemyNames.VampireBat),
            (ArtGalleryPieces.Monsters.Rat, EnemyNames.Rat),
            (ArtGalleryPieces.Monsters.Skeleton, EnemyNames.Skeleton),
            (ArtGalleryPieces.Monsters.SkeletonV2, EnemyNames.SkeletonV2),
            (ArtGalleryPieces.Monsters.SkeletonMiner, EnemyNames.SkeletonMiner)
        };

        /// <summary>
        /// The backdrop pieces, keyed as in ArtGalleryPieces, with the texture the battle screen
        /// shows for each.
        /// </summary>
        private static readonly (string Key, string Name, TextureNames Texture)[] _backgrounds = new[]
        {
            (ArtGalleryPieces.Backgrounds.Grassland, "Grassland", TextureNames.GrasslandBackdrop),
            (ArtGalleryPieces.Backgrounds.Forest, "Forest", TextureNames.ForestBackdrop),
            (ArtGalleryPieces.Backgrounds.Hills, "Hills", TextureNames.HillsBackdrop),
            (ArtGalleryPieces.Backgrounds.Desert, "Desert", TextureNames.DesertBackdrop),
            (ArtGalleryPieces.Backgrounds.Beach, "Beach", TextureNames.Beach),
            (ArtGalleryPieces.Backgrounds.Beach2, "Snowy Hills", TextureNames.SnowyHills),
            (ArtGalleryPieces.Backgrounds.Cave, "Cave", TextureNames.CaveBackdrop),
            (ArtGalleryPieces.Backgrounds.InnerCave, "Inner Cave", TextureNames.InnerCaveBackdrop),
            (ArtGalleryPieces.Backgrounds.MineAdit, "Mine Adit", TextureNames.MineAdit),
            (ArtGalleryPieces.Backgrounds.Mine, "Mine", TextureNames.MineBackdrop),
            (ArtGalleryPieces.Backgrounds.CrystalForest, "Crystal Forest", TextureNames.CrystalForest),
            (ArtGalleryPieces.Backgrounds.LavaFields, "Lava Fields", TextureNames.LavaFields)
        };

        /// <summary>
        /// Rebuilt on every OnOpen and read by Update, Draw and the arrows. With 6 monsters and 12
        /// backdrops this gives 1 + 2 = 3 pages.
        /// </summary>
        private List<ArtGalleryPage> _pages;
        /// <summary>
        /// Not reset when the screen closes, which is what lets OnOpen return to the page a piece
        /// was opened from.
        /// </summary>
        private int _currentPage;

        /// <summary>
        /// The six slots of a page: _slots in virtual coordinates, where DrawPieces draws, and
        /// _itemBounds the same adjusted for the screen, where taps are tested.
        /// </summary>
        private List<Rectangle> _slots;
        /// <summary>
        /// Index i in this list and in _slots refers to the same slot and to item i of the current
        /// page.
        /// </summary>
        private List<Rectangle> _itemBounds;

        private Button _backButton;
        private List<UserInterfaceControl> _controls;
        #endregion Variables

        #region Properties
        public override string Name => ScreenNames.ArtGalleryScreen;
        private SpriteFont _font => Database.Fonts[FontNames.UserInterfaceFont];
        private SpriteFont _smallFont => Database.Fonts[FontNames.UserInterfaceFontSmall];
        private SpriteFont _luminariFont => Database.Fonts[FontNames.LuminariSmall];
        private Texture2D _stoneTile => Database.Textures[TextureNames.StoneTile];
        private Texture2D _artBackground => Database.Textures[TextureNames.ArtBackground];
        #endregion Properties

        #region Methods
        /// <summary>
        /// The pages are built again on every open, so pieces unlocked since show as unlocked.
        /// Coming back from a piece keeps the page it was opened from.
        /// </summary>
        public override void OnOpen()
        {
            _pages = CreatePages();
            // The page is kept only when the previous screen was the view screen and the index
            // still fits the rebuilt list. For example, after viewing a piece on the third page
            // (index 2) of three, the gallery reopens on the third page. Arriving from any other
            // screen starts at index 0.
            if (!(ScreenManager.LastScreen is ArtGalleryViewScreen) || _currentPage >= _pages.Count)
            {
                _currentPage = 0;
            }

            // Two columns of three 320x208 slots, each with its name underneath.
            _slots = new List<Rectangle>();
            _itemBounds = new List<Rectangle>();
            for (int i = 0; i < ItemsPerPage; i++)
            {
                // i % 2 chooses the column and i / 2 the row. For i = 3, x = 48 + 352 = 400 and y
                // = 128 + 256 = 384. The 48-pixel gap between rows (256 - 208) leaves room for the
                // name drawn below each slot, and columns ending at 720 leave a 48-pixel margin on
                // the 768-wide screen.
                var slot = new Rectangle(48 + (i % 2) * 352, 128 + (i / 2) * 256, 320, 208);
                _slots.Add(slot);
                _itemBounds.Add(slot.AdjustForScreen());
            }

            _controls = new List<UserInterfaceControl>();

            var buttonTexture = Database.Textures[TextureNames.BackButton];
            _backButton = new Button(buttonTexture, buttonTexture, _font, new Vector2(16, 16))
            {
                HasShadow = true,
                OnClick = (btn) =>
                {
                    ScreenManager.ChangeScreen(ScreenNames.Title);
                }
            };

            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.LeftArrow)
            {
                Position = new Vector2(64, 912),
                IconScale = 0.5f,
                BackgroundColor = Color.Silver,
                Scale = 1.0f,
                OnClick = (button) =>
                {
                    if (_currentPage > 0)
                    {
                        _currentPage--;
                    }
                }
            });

            _controls.Add(new GemButton(GemButtonColor.White, GemButtonType.Small, UIIcons.RightArrow)
            {
                Position = new Vector2(576, 912),
                IconScale = 0.5f,
                BackgroundColor = Color.Silver,
                Scale = 1.0f,
                OnClick = (button) =>
                {
                    // With three pages the last index is 2, so a right tap on the third page is
                    // ignored.
                    if (_currentPage < _pages.Count - 1)
                    {
                        _currentPage++;
                    }
                }
            });
        }

        /// <summary>
        /// Monsters first, then backdrops, ItemsPerPage to a page; a kind never shares a page with
        /// the other, and each page is headed by its kind. A piece is unlocked when
        /// ArtGalleryPieces.Unlocked holds true under its key. Needs Database.Enemies and the
        /// backdrop textures loaded.
        /// </summary>
        public static List<ArtGalleryPage> CreatePages()
        {
            var monsters = new List<ArtGalleryPiece>();
            foreach (var monster in _monsters)
            {
                // Each monster piece is built from its Database enemy, while its unlocked state is
                // looked up by the table key rather than by the enemy.
                monsters.Add(new ArtGalleryPiece(Database.Enemy(monster.Enemy), ArtGalleryPieces.Unlocked[monster.Key]));
            }

            var backgrounds = new List<ArtGalleryPiece>();
            foreach (var background in _backgrounds)
            {
                // The name shown under a backdrop comes from this table, not from the texture's
                // name.
                backgrounds.Add(new ArtGalleryPiece(background.Name, Database.Textures[background.Texture], ArtGalleryPieces.Unlocked[background.Key], string.Empty));
            }

            var pages = new List<ArtGalleryPage>();
            // The order of these two calls puts every monster page before every backdrop page.
            AddPages(pages, "Monsters", monsters);
            AddPages(pages, "Backdrops", backgrounds);
            return pages;
        }

        private static void AddPages(List<ArtGalleryPage> pages, string header, List<ArtGalleryPiece> pieces)
        {
            // i steps by ItemsPerPage, and the last page takes whatever is left. With 7 pieces, i
            // = 0 takes 6 and i = 6 takes Min(6, 1) = 1. A kind with no pieces adds no page at
            // all, and so no header for it.
            for (int i = 0; i < pieces.Count; i += ItemsPerPage)
            {
                var page = new ArtGalleryPage { Header = header };
                // GetRange with the Min count never reads past the end of pieces.
                page.Items.AddRange(pieces.GetRange(i, System.Math.Min(ItemsPerPage, pieces.Count - i)));
                pages.Add(page);
            }
        }

        public override void Update(GameTime gameTime)
        {
            _backButton.Update(gameTime, Input);

            foreach (var control in _controls)
            {
                control.Update(gameTime, Input);
            }

            // Read after the arrows have updated, so a page turned this frame is the one tested. A
            // page may hold fewer than six items, in which case only its own slots are checked.
            var items = _pages[_currentPage].Items;
            for (int i = 0; i < items.Count; i++)
            {
                // A tap acts on release; locked pieces stay closed.
                if (Input.Touch.IsReleased(_itemBounds[i]) && items[i].IsUnlocked)
                {
                    // The chosen piece is passed to the view screen. The break stops the loop
                    // after the first screen change.
                    ScreenManager.ChangeScreen(ScreenNames.ArtGalleryViewScreen, items[i]);
                    break;
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.SetRenderTarget(RenderTarget);
            GraphicsDevice.Clear(Color.Black);

            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            // Drawing order sets layering: background, then header and pieces, then the buttons
            // and counter on top.
            DrawBackground();
            DrawHeader();
            DrawPieces();
            _backButton.Draw(gameTime, SpriteBatch);

            foreach (var control in _controls)
            {
                control.Draw(gameTime, SpriteBatch);
            }

            DrawPageNumber();
            SpriteBatch.End();

            Flush(gameTime);
        }

        private void DrawBackground()
        {
            // Tiles are laid from the top-left corner in steps of the tile's size until Width and
            // Height are covered, so the last row and column may run past the edge. Drawn at 25%
            // opacity over black, the stone looks dark.
            for (int y = 0; y < Height; y += _stoneTile.Height)
            {
                for (int x = 0; x < Width; x += _stoneTile.Width)
                {
                    SpriteBatch.Draw(_stoneTile, new Vector2(x, y), Color.White.WithOpacity(0.25f));
                }
            }
        }

        private void DrawHeader()
        {
            var text = _pages[_currentPage].Header;
            var size = _luminariFont.MeasureString(text);
            // Centres the header on the 768-wide virtual screen. A header 200 pixels wide starts
            // at 384 - 100 = 284.
            var xOffset = (Globals.VirtualWidth / 2) - (size.X / 2);
            var yOffset = 16;

            SpriteBatch.DrawString(_luminariFont, text, new Vector2(xOffset + 2, yOffset + 2), Color.Black.WithOpacity(0.75f));
            SpriteBatch.DrawString(_luminariFont, text, new Vector2(xOffset, yOffset), Color.LightBlue);
        }

        /// <summary>
        /// A locked piece is drawn as a black shape, named "Locked".
        /// </summary>
        private void DrawPieces()
        {
            var items = _pages[_currentPage].Items;
            for (int i = 0; i < items.Count; i++)
            {
                var piece = items[i];
                var slot = _slots[i];
                // A black SpriteBatch tint zeroes the colour but keeps the texture's alpha, so a
                // locked piece appears as a solid silhouette.
                var tint = piece.IsUnlocked ? Color.White : Color.Black;

                // Only monster pieces get the art background behind them, dimmed to DimGray while
                // locked. Backdrops fill the slot themselves.
                if (piece.IsMonster)
                {
                    SpriteBatch.Draw(_artBackground, slot, piece.IsUnlocked ? Color.White : Color.DimGray);
                }

                SpriteBatch.Draw(piece.Texture, slot, tint);

                var name = piece.IsUnlocked ? piece.Name : "Locked";
                var size = _smallFont.MeasureString(name);
                // The name is centred under the slot, 4 pixels below its bottom edge. For slot 0
                // that is x = 48 + 160 = 208 and y = 336 + 4 = 340.
                var position = new Vector2(slot.Center.X - (size.X / 2), slot.Bottom + 4);
                SpriteBatch.DrawString(_smallFont, name, position + new Vector2(2, 2), Color.Black.WithOpacity(0.75f));
                SpriteBatch.DrawString(_smallFont, name, position, piece.IsUnlocked ? Color.LightBlue : Color.Gray);
            }
        }

        private void DrawPageNumber()
        {
            // Counts pages of both kinds together. The first backdrop page of three reads "2 / 3".
            var text = $"{_currentPage + 1} / {_pages.Count}";
            var y = 936;

            SpriteBatch.DrawStringCentered(_smallFont, text, new Vector2(2, y + 2), Color.Black.WithOpacity(0.75f));
            SpriteBatch.DrawStringCentered(_smallFont, text, new Vector2(0, y), Color.LightBlue);
        }
        #endregion Methods
    }
}
