using Android.App;
using Android.Content;
using Android.OS;
using Microsoft.Xna.Framework;

namespace ElysiumSkies.Common.Input
{
	/// <summary>
	/// The touch, mouse and keyboard managers of a screen, updated together once per frame.
	/// </summary>
	public class InputManager
	{
		public TouchManager Touch { get; }
		public MouseManager Mouse { get; }
		public KeyboardManager Keyboard { get; }

		public InputManager()
		{
			Touch = new TouchManager();
			Mouse = new MouseManager();
			Keyboard = new KeyboardManager();
		}

		public void Update(GameTime gameTime)
		{
			Touch.Update(gameTime);
			Mouse.Update(gameTime);
			Keyboard.Update(gameTime);
		}

		/// <summary>
		/// Vibrates the device for milliseconds at strength, an amplitude from 1 to 255.
		/// </summary>
		public void Vibrate(long milliseconds, int strength)
		{
			var vibrator = (Vibrator)Application.Context.GetSystemService(Context.VibratorService);
			vibrator.Vibrate(VibrationEffect.CreateOneShot(milliseconds, strength));
		}
	}
}
