/*
 * Plain data for a placed map object with an id, name, type and float coordinates.
 */
using ElysiumSkies.Common.Maps;
using Microsoft.Xna.Framework;
using System;

namespace ElysiumSkies.Common.Maps
{
	public class MapObject
	{
		public int Id { get; set; }

		public string Name { get; set; }

		public string Type { get; set; }

		public float X { get; set; }

		public float Y { get; set; }

		/// <summary>
		/// Each get builds a new Vector2 struct, so changing a component of the returned value does
		/// not move the object; assigning the whole vector sets X and Y.
		/// </summary>
		public Vector2 Position
		{
			get
			{
				return new Vector2(X, Y);
			}
			set
			{
				X = value.X;
				Y = value.Y;
			}
		}
	}
}
