/*
 * Cuts an icon texture into a fixed grid of 34×34 rectangles that callers look up by number or by
 * IconNames value.
 */
using System.Collections.Generic;
using ElysiumSkies.Common.Data;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Common.Sprites
{
    public class IconSheet
    {
        public Texture2D Texture { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public List<Rectangle> Bounds { get; set; }

        public Rectangle this[int index]
        {
            get { return Bounds[index]; }
        }

        public Rectangle this[IconNames name]
        {
            // The enum's integer value is used directly as the grid index, so IconNames order must
            // match the sheet layout.
            get { return Bounds[(int)name]; }
        }

        public IconSheet()
        {
        }

        public IconSheet(ContentManager content, string path)
        {
            Texture = content.Load<Texture2D>(path);
            Width = 34;
            Height = 34;
            Initialize();
        }

        public IconSheet(Texture2D texture)
        {
            Texture = texture;
            Width = 34;
            Height = 34;
            Initialize();
        }

        private void Initialize()
        {
            Bounds = new List<Rectangle>();
            // The grid is fixed at 1020×1020 whatever the texture's size: 1020 / 34 = 30, giving
            // 30 rows of 30, 900 rectangles in row order, so index 31 is at (34, 34).
            for (var y = 0; y < 1020; y += Height)
            {
                for (var x = 0; x < 1020; x += Width)
                {
                    Bounds.Add(new Rectangle(x, y, Width, Height));
                }
            }
        }
    }
}
