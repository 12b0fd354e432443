/*
 * A floating combat number that fades, rises, sways and shrinks over Lifespan milliseconds. Update
 * turns elapsed time into a fraction t of Lifespan and derives alpha, rise, sway and scale from
 * it; Draw reads those fields and renders either an enemy-side number over an impact sprite or a
 * player-side number low on the screen. IsAlive turns false once alpha reaches zero, which happens
 * when elapsed time reaches Lifespan.
 */
using System;
using ElysiumSkies.Common.Extensions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Common.Data
{
    public class CombatNumber
    {
        public bool IsAlive { get; set; }
        public string Value { get; set; }
        public float Lifespan { get; set; }
        public bool IsCritical { get; set; }
        public SpriteFont Font { get; set; }
        public Color Color { get; set; }
        public Color MissColor { get; set; }
        public bool IsPlayer { get; set; }
        public bool IsEnemy { get; set; }

        private double _elapsed;
        /// <summary>
        /// Phase of the sine sway.
        /// </summary>
        private double _count;
        private float _alpha;
        private float _ox;
        private float _oy;
        private float _speed;
        /// <summary>
        /// Sway amplitude in pixels; it grows by 1 per Update call up to 64, so it depends on frame
        /// count, not time.
        /// </summary>
        private float _modifier;
        private float _scale;

        private Texture2D _impact { get { return Database.Textures[TextureNames.Impact]; } }
        private Texture2D _damageIndicator { get { return Database.Textures[TextureNames.DamageIndicator]; } }

        public CombatNumber ()
        {
            IsAlive = true;
            Lifespan = 1000;
            _count = 0;
            _speed = 2;
            _modifier = 0;
            _scale = 6;
            Color = Color.White;
            MissColor = Color.White;
        }

        public void Update(GameTime gameTime)
        {
			// Adds pi * _speed radians per second; with _speed 2 that is 2 pi, one full sway cycle
			// per second.
			_count += gameTime.ElapsedGameTime.TotalSeconds * System.Math.PI * _speed;

			_modifier += 1;
			if (_modifier > 64)
			{
				_modifier = 64;
			}

            _elapsed += gameTime.ElapsedGameTime.TotalMilliseconds;
            // With t = elapsed / Lifespan, at 500 of 1000 ms alpha is 0.5, the rise is 160 px and
            // scale is 3.5; Lerp does not clamp, so alpha goes below zero past Lifespan.
            _alpha = MathHelper.Lerp(1, 0, (float)_elapsed / Lifespan);
            _oy = MathHelper.Lerp(0, 320, (float)_elapsed / Lifespan);
			_ox = (float)System.Math.Sin(_count) * _modifier;
            _scale = MathHelper.Lerp(6f, 1, (float)_elapsed / Lifespan);

            if (_alpha <= 0)
            {
                IsAlive = false;
            }
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
			if (IsEnemy)
			{
				// Scale only shrinks the width used for horizontal centering; the sprite and text
				// are drawn at their native size.
				int width = (int)(_damageIndicator.Width / _scale);
				int x = (int)((Globals.VirtualWidth / 2) - (width / 2) + _ox);
				// Enemy numbers start at y 400 and rise up to 320 px.
				int y = (int)((400) - _oy);

				var textColor = Value == "Miss" ? MissColor.WithOpacity(_alpha) : Color.WithOpacity(_alpha);
				// For "Miss" the impact sprite gets zero opacity so only the text shows.
				var impactColor = Value == "Miss" ? Color.WithOpacity(0) : Color.WithOpacity(_alpha);

				var position = new Vector2(x - (_impact.Width / 2), y - (_impact.Height / 2.5f));
				var text = Font.MeasureString(Value);
				// Centres the text on the impact sprite, then nudges it 12 px right.
				var center = new Vector2((position.X + _impact.Width / 2) - text.X / 2 + 12, (position.Y + _impact.Height / 2) - text.Y / 2);

				spriteBatch.Draw(_impact, position, impactColor);
				spriteBatch.DrawString(Font, Value, center, textColor);

			}

			if (IsPlayer)
			{
                var size = Font.MeasureString(Value);
                float x = (Globals.VirtualWidth / 2) - (size.X / 2);
                float y = 0;

                if (IsPlayer)
				{
					// Player numbers start at y 1024 and rise from there.
					y = 1024 - _oy;
				}

				var color = Value == "Miss" ? MissColor.WithOpacity(_alpha) : Color.WithOpacity(_alpha);

				spriteBatch.DrawString(Font, Value, new Vector2(x, y), color);
			}
        }
    }
}
