/*
 * Produces a value that ramps linearly from min to max over a period in milliseconds and then
 * starts again from min. It is advanced by the elapsed game time passed to Update.
 */
using Microsoft.Xna.Framework;
using ElysiumSkies.Common;
using System;

namespace ElysiumSkies.Common.Data
{
    public class TimedValue
    {
        private double _delta;

        private float _min;

        private float _max;

        private float _time;

        public float Value { get; set; }

        public TimedValue(float min, float max, float time, bool randomStart = false)
        {
            _min = min;
            _max = max;
            _time = time;

            // randomStart picks a whole-millisecond starting point from 0 up to, but not
            // including, the period.
            if (randomStart)
                _delta = Globals.Random.Next(0, (int)_time);
        }

        public void Update(GameTime gameTime)
        {
            _delta += gameTime.ElapsedGameTime.TotalMilliseconds;
            // Value is computed before the wrap and Lerp does not clamp. For example, with min 0,
            // max 10, a period of 1000 and _delta at 1020, Value is 10.2 on that frame.
            Value = MathHelper.Lerp(_min, _max, (float)_delta / _time);

            if (_delta >= _time)
            {
                // Resets to 0 instead of subtracting the period, so any overshoot is dropped.
                _delta = 0;
            }

        }
    }
}
