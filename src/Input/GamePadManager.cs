/*
 * Tracks the first player's gamepad by keeping this frame's state and the one before. Update must
 * run once per frame before the queries, which compare the two states to tell a new press, a hold
 * and a release apart.
 */
using ElysiumSkies.Common.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ElysiumSkies.Common.Input
{
	public class GamePadManager
	{
		private GamePadState _current;

		private GamePadState _previous;

		public void Update(GameTime gameTime)
		{
			_previous = _current;
			_current = GamePad.GetState(PlayerIndex.One);
		}

		public bool IsButtonPressed(Buttons button)
		{
			// True only in the first frame the button is down.
			return _current.IsButtonDown(button) && _previous.IsButtonUp(button);
		}

		public bool IsButtonHeld(Buttons button)
		{
			return _current.IsButtonDown(button) && _previous.IsButtonDown(button);
		}

		public bool IsButtonReleased(Buttons button)
		{
			return _current.IsButtonUp(button) && _previous.IsButtonDown(button);
		}
	}
}
