/*
 * Degree-to-radian conversions; the int overload truncates, so 90 gives 1 and anything from -57 to
 * 57 degrees gives 0.
 */
using System;

namespace ElysiumSkies.Common.Extensions
{
	public static class NumericExtensions
	{
		public static double ToRadians(this double value)
		{
			return (System.Math.PI / 180) * value;
		}

		public static int ToRadians(this int value)
		{
			return (int)((System.Math.PI / 180) * value);
		}

		public static float ToRadians(this float value)
		{
			return (float)(System.Math.PI / 180) * value;
		}
	}
}
