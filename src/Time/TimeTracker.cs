/*
 * Runs a day-night clock: Value sweeps from 0 to 720 over LengthOfDay milliseconds and then back
 * down, and TimeOfDay, a rotation angle and an ambient colour are derived from it. Update is the
 * per-frame entry: it calls OnTick unless paused, then colours, clamps and classifies Value.
 * SetTimeOfDay jumps the counters to a named phase and forces the next Update to tick even while
 * paused.
 */
using Microsoft.Xna.Framework;

namespace ElysiumSkies.Common.Time
{
    public class TimeTracker
    {
        private double _elapsed;
        private double _tick;
        private double _sectionTick;
        private double _totalTick;
        private int _dir;
        private bool _forceTick;

        public TimeOfDay TimeOfDay { get; set; }
        public double LengthOfDay { get; set; }
        public bool IsPaused { get; set; }
        public float Ambient { get; set; }
        public double Value { get; set; }
        public double RotationAngle { get; set; }
        public Color AmbientLightColor { get; set; }

        public string TimeOfDayString
        {
            get
            {
                switch (TimeOfDay)
                {
                    case TimeOfDay.Midnight: return "Midnight";
                    case TimeOfDay.Night: return "Night";
                    case TimeOfDay.Dawn: return "Dawn";
                    case TimeOfDay.Day: return "Day";
                    case TimeOfDay.Noon: return "Noon";
                    case TimeOfDay.Afternoon: return "Afternoon";
                    case TimeOfDay.Dusk: return "Dusk";
                    case TimeOfDay.Evening: return "Evening";
                    default: return "Noon";
                }
            }
        }

        public Color TimeOfDayColor { get; set; }
        private Color _startColor = Color.White;
        private Color _endColor = new Color(8, 0, 32);

        public TimeTracker()
        {
            // Stays Midnight only until the first Update, which reclassifies Value 0, rising, as
            // Noon.
            TimeOfDay = TimeOfDay.Midnight;
            // The default is 300000 ms, five minutes for each half of the cycle, so a full 0→720→0
            // round takes ten.
            LengthOfDay = 300000;
            Ambient = 0f;
            _dir = 1;
            TimeOfDayColor = Color.White;
        }

        public TimeTracker(double lengthOfDay)
        {
            TimeOfDay = TimeOfDay.Midnight;
            LengthOfDay = lengthOfDay;
            Ambient = 0f;
            _dir = 1;
            TimeOfDayColor = Color.White;
        }

        public void Update(GameTime gameTime)
        {
            if (!IsPaused || _forceTick)
            {
                OnTick(gameTime);
            }

            var midnight = new Color(90, 0, 70);
            // The tint darkens from white toward (90, 0, 70) as Value climbs, reaching it at 720;
            // caves and mines override it with black.
            AmbientLightColor = Color.Lerp(Color.White, midnight, (float)(Value / 720.0));

            if (Globals.CurrentMap.IsCave || Globals.CurrentMap.IsMine)
            {
                AmbientLightColor = Color.Black;
            }

            if (Value < 0) Value = 0;
            if (Value > 720) Value = 720;

            // Falling, the Value bands from 720 down are Midnight, Night, Dawn, Day; rising, the
            // bands from 0 up are Noon, Afternoon, Dusk, Evening, so one Value names different
            // phases depending on direction. Rising at exactly 720 matches no band and keeps the
            // previous phase.
            if (_dir == -1)
            {
                if (Value >= 0 && Value < 180) TimeOfDay = TimeOfDay.Day;
                if (Value >= 180 && Value < 360) TimeOfDay = TimeOfDay.Dawn;
                if (Value >= 360 && Value < 540) TimeOfDay = TimeOfDay.Night;
                if (Value >= 540 && Value <= 720) TimeOfDay = TimeOfDay.Midnight;
            }

            if (_dir == 1)
            {
                if (Value >= 0 && Value < 180) TimeOfDay = TimeOfDay.Noon;
                if (Value >= 180 && Value < 360) TimeOfDay = TimeOfDay.Afternoon;
                if (Value >= 360 && Value < 540) TimeOfDay = TimeOfDay.Dusk;
                if (Value >= 540 && Value < 720) TimeOfDay = TimeOfDay.Evening;
            }
        }

        public void OnTick(GameTime gameTime)
        {
            if (_dir == 1) _tick += gameTime.ElapsedGameTime.TotalMilliseconds;
            if (_dir == -1) _tick -= gameTime.ElapsedGameTime.TotalMilliseconds;

            _totalTick += gameTime.ElapsedGameTime.TotalMilliseconds;

            // Value follows the back-and-forth _tick, while RotationAngle uses _totalTick over two
            // day lengths, so one full rise and fall turns 360 degrees. E.g. with the default
            // 300000 ms, 150000 ms from zero gives Value 360 (Dusk) and an angle of 90.
            Value = MathHelper.Lerp(0, 720, (float)(_tick / LengthOfDay));
            RotationAngle = MathHelper.Lerp(0, 360, (float)(_totalTick / (LengthOfDay * 2.0)));

            if (_tick >= LengthOfDay)
            {
                // At the peak the direction reverses and _totalTick is set from _tick, about one
                // day length, so the angle continues from roughly 180; at the bottom both restart
                // from zero.
                _dir = -1;
                _totalTick = _tick;
            }
            else if (_tick < 0)
            {
                _dir = 1;
                _totalTick = 0;
            }

            _forceTick = false;
        }

        public void SetTimeOfDay(TimeOfDay time)
        {
            switch (time)
            {
                case TimeOfDay.Midnight:
                    Value = 720;
                    RotationAngle = 180;
                    _dir = -1;
                    break;
                case TimeOfDay.Night:
                    Value = 540;
                    RotationAngle = 225;
                    _dir = -1;
                    break;

                case TimeOfDay.Dawn:
                    Value = 360;
                    RotationAngle = 270;
                    _dir = -1;
                    break;

                case TimeOfDay.Day:
                    Value = 180;
                    RotationAngle = 315;
                    _dir = -1;
                    break;

                case TimeOfDay.Noon:
                    Value = 0;
                    RotationAngle = 0;
                    _dir = 1;
                    break;

                case TimeOfDay.Afternoon:
                    Value = 180;
                    RotationAngle = 45;
                    _dir = 1;
                    break;

                case TimeOfDay.Dusk:
                    Value = 360;
                    RotationAngle = 90;
                    _dir = 1;
                    break;

                case TimeOfDay.Evening:
                    Value = 540;
                    RotationAngle = 135;
                    _dir = 1;
                    break;
            }

            // The counters are worked back from the chosen Value and angle so ticking resumes from
            // this phase; e.g. Dusk gives _tick = LengthOfDay/2 and _totalTick =
            // (90/360)·2·LengthOfDay, also LengthOfDay/2.
            _tick = (Value / 720) * LengthOfDay;
            _totalTick = (RotationAngle / 360) * (LengthOfDay * 2.0);
            _forceTick = true;
            TimeOfDay = time;

            // Calls UpdateNPCsPositions on the current map after the jump; Globals.CurrentMap must
            // be set.
            Globals.CurrentMap.UpdateNPCsPositions();
        }

        public Color GetTimeOfDayColor(TimeOfDay timeOfDay)
        {
            switch (timeOfDay)
            {
                // Blends from white toward (8, 0, 32) by phase: Day is pure white, Midnight is the
                // full dark colour, and Night shares Dusk's 0.6.
                case TimeOfDay.Day: return Color.Lerp(_startColor, _endColor, 0.0f);
                case TimeOfDay.Noon: return Color.Lerp(_startColor, _endColor, 0.2f);
                case TimeOfDay.Afternoon: return Color.Lerp(_startColor, _endColor, 0.4f);
                case TimeOfDay.Dusk: return Color.Lerp(_startColor, _endColor, 0.6f);
                case TimeOfDay.Evening: return Color.Lerp(_startColor, _endColor, 0.8f);
                case TimeOfDay.Midnight: return Color.Lerp(_startColor, _endColor, 1.0f);
                case TimeOfDay.Night: return Color.Lerp(_startColor, _endColor, 0.6f);
                case TimeOfDay.Dawn: return Color.Lerp(_startColor, _endColor, 0.3f);
                default: return Color.White;
            }
        }
    }
}
