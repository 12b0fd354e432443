using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace ElysiumSkies.Common.UI
{
    /// <summary>
    /// A user interface atlas class that allows the obtaining of an element in the atlas
    /// by name using a lookup table
    /// </summary>
    public class UserInterfaceTextureAtlas
    {
        /// <summary>
        /// The source texture of the atlas
        /// </summary>
        public Texture2D Texture { get; set; }

        /// <summary>
        /// The ui elements inside the source texture
        /// </summary>
        public Dictionary<string, Rectangle> Bounds { get; set; }

        /// <summary>
        /// Allows retrieval of an element in the atlas by its name alone
        /// </summary>
        /// <param name="key">Name of the atlas element</param>
        public Rectangle this[string key] { get { return Bounds[key]; } }

        /// <summary>
        /// Parameterized constructor
        /// </summary>
        /// <param name="texture">Source texture of the atlas</param>
        public UserInterfaceTextureAtlas(Texture2D texture)
        {
            //Set the source textre
            Texture = texture;

            //Create a new dictionary to contain things
            Bounds = new Dictionary<string, Rectangle>();
        }

        /// <summary>
        /// Adds a new element to the dictionary for retrieval
        /// </summary>
        /// <param name="key">Name of the element</param>
        /// <param name="x">X coordinate of the top left corner</param>
        /// <param name="y">Y coodinate of the top left corner</param>
        /// <param name="w">Width of the atlas element</param>
        /// <param name="h">Height of the atlas element</param>
        public void Add(string key, int x, int y, int w, int h)
        {
            //Add the atlas element to the bounds 
            Bounds.Add(key, new Rectangle(x, y, w, h));
        }
    }
}
