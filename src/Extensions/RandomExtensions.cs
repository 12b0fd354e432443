/*
 * Random helpers: FromList picks one argument uniformly and throws when given none, and NextFloat
 * returns a float in [0, 1) or [min, max).
 */
using System;
using System.Linq;

namespace ElysiumSkies.Common.Extensions
{
	public static class RandomExtensions
	{
		public static T FromList<T>(this Random random, params T[] items)
		{
			var list = items.ToList();
			int r = random.Next(0, list.Count);
			return list[r];
		}

		public static float NextFloat(this Random random)
		{
			return (float)random.NextDouble();
		}

		public static float NextFloat(this Random random, float min, float max)
		{
			return ((float)(random.NextDouble() * (max - min)) + min);
		}
	}
}
