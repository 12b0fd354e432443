/*
 * Shuffles a list in place with Fisher–Yates swaps driven by the shared Globals.Random.
 */
using System;
using System.Collections.Generic;

namespace ElysiumSkies.Common.Extensions
{
	public static class ListExtensions
	{
		public static void Randomize<T>(this IList<T> list)
		{
			int n = list.Count;
			while (n > 1)
			{
				n--;
				int k = Globals.Random.Next(n + 1);
				T value = list[k];
				list[k] = list[n];
				list[n] = value;
			}
		}
	}
}
