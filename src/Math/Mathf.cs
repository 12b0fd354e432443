/*
 * Wraps floats into a repeating range and folds them into a back-and-forth sweep between 0 and
 * length.
 */
using System;

namespace ElysiumSkies.Common.Math
{
    public static class Mathf
    {
        public static float PingPong(float t, float length)
        {
            t = Repeat(t, length * 2F);
            // For example, with length 2 and t 3, Repeat(3, 4) is 3, so the result is 2 - |3 - 2|
            // = 1.
            return length - System.Math.Abs(t - length);
        }

        public static float Repeat(float t, float length)
        {
            return (float)(t - System.Math.Floor(t / length) * length);
        }
    }
}
