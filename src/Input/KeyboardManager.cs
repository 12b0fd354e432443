using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ElysiumSkies.Common.Input
{
	public class KeyboardManager
	{
		private KeyboardState _current;

		private KeyboardState _previous;

		/// <summary>
		/// Call once per frame. Pressed then holds true for exactly one update, held from the
		/// second update the key stays down.
		/// </summary>
		public void Update(GameTime gameTime)
		{
			_previous = _current;
			_current = Keyboard.GetState();
		}

		public bool IsKeyPressed(Keys key)
		{
			return _current.IsKeyDown(key) && _previous.IsKeyUp(key);
		}

		public bool IsKeyHeld(Keys key)
		{
			return _current.IsKeyDown(key) && _previous.IsKeyDown(key);
		}
	}
}
