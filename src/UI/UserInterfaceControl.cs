using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Runtime.CompilerServices;
using ElysiumSkies.Common.Input;
using System;

namespace ElysiumSkies.Common.UI
{
    /// <summary>
    /// Abstract user interface control class
    /// </summary>
    public abstract class UserInterfaceControl
    {
        /// <summary>
        /// Updates the UI control, any child controls needed
        /// </summary>
        /// <param name="gameTime">Game time</param>
        /// <param name="input">Input manager</param>
        public abstract void Update(GameTime gameTime, InputManager input);

        /// <summary>
        /// Draws the UI control, any child controls needed
        /// </summary>
        /// <param name="gameTime">Game time</param>
        /// <param name="spriteBatch">Rendering spritebatch</param>
        public abstract void Draw(GameTime gameTime, SpriteBatch spriteBatch);

        //The on-screen position of the element and their size
      
        /// <summary>
        /// On-screen position
        /// </summary>
        public Vector2 Position { get; set; }

        /// <summary>
        /// Control size
        /// </summary>
        public Vector2 Size { get; set; }

        /// <summary>
        /// Control bounds
        /// </summary>
        public Rectangle Bounds { get; set; }

        /// <summary>
        /// Z depth index
        /// </summary>
        public int ZIndex { get; set; }

        /// <summary>
        /// Is this element visible
        /// </summary>
        public bool IsVisible { get; set; }
    
        /// <summary>
        /// Is this element enabled
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Control's name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// X value of the control
        /// </summary>
        public int X { get { return (int)Position.X; } }

        /// <summary>
        /// Y value of the control
        /// </summary>
        public int Y { get { return (int)Position.Y; } }
    
        /// <summary>
        /// Width of the control
        /// </summary>
        public virtual int Width { get { return (int)Size.X; } set { Size = new Vector2(value, Size.Y); } }
     
        /// <summary>
        /// Height of the control
        /// </summary>
        public int Height { get { return (int)Size.Y; } set { Size = new Vector2(Size.X, value); } }

        /// <summary>
        /// Basic constructor
        /// </summary>
        protected UserInterfaceControl()
        {
            //Generate a random name for this control
            Name = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Hides the control by setting its visiblity to false
        /// </summary>
        public void Hide()
        {
            // This only clears the flag. Whether a hidden control stops drawing or taking input
            // depends on each subclass's Update and Draw.
            IsVisible = false;
        }

        /// <summary>
        /// Shows the control by setting its visibility to true
        /// </summary>
        public void Show()
        {
            // A new control starts with IsVisible false, because a bool defaults to false and the
            // constructor does not set it. The control stays hidden until Show is called or
            // IsVisible is set. Setting the flag does not touch IsEnabled.
            IsVisible = true;
        }
    }
}
