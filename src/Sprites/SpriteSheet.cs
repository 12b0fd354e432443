/*
 * Slices a texture into equal cells, optionally separated by spacing, and exposes them by index in
 * row order. Every constructor sets the texture and size fields before calling Initialize, which
 * reads them; constructors without a spacing argument leave Spacing at 0.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Common.Sprites
{
    public class SpriteSheet
    {
        public Texture2D Texture { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public List<Rectangle> Bounds { get; set; }
        public int Spacing { get; set; }

        public Rectangle this[int index]
        {
            get { return Bounds[index]; }
        }

        public SpriteSheet()
        {
        }

        public SpriteSheet(ContentManager content, string path, int width, int height)
        {
            Texture = content.Load<Texture2D>(path);
            Width = width;
            Height = height;
            Initialize();
        }

        public SpriteSheet(ContentManager content, string path, int width, int height, int spacing)
        {
            Texture = content.Load<Texture2D>(path);
            Width = width;
            Height = height;
            Spacing = spacing;
            Initialize();
        }

        public SpriteSheet(Texture2D texture, int width, int height)
        {
            Texture = texture;
            Width = width;
            Height = height;
            Initialize();
        }

        public SpriteSheet(Texture2D texture, int width, int height, int spacing)
        {
            Texture = texture;
            Width = width;
            Height = height;
            Spacing = spacing;
            Initialize();
        }

        private void Initialize()
        {
            Bounds = new List<Rectangle>();
            // Steps by cell size plus spacing until the texture edge, so Width + Spacing and
            // Height + Spacing must be positive or the loop never ends. E.g. a 100-pixel-wide
            // texture with 32-wide cells and spacing 2 gives x = 0, 34, 68: three columns. A
            // leftover strip narrower than a cell still gets a full-size rectangle.
            for (var y = 0; y < Texture.Height; y += Height + Spacing)
            {
                for (var x = 0; x < Texture.Width; x += Width + Spacing)
                {
                    Bounds.Add(new Rectangle(x, y, Width, Height));
                }
            }
        }
    }
}
