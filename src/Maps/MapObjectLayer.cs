/*
 * A named group of map objects whose list starts empty, so callers can add to it without a null
 * check.
 */
using System.Collections.Generic;

namespace ElysiumSkies.Common.Maps
{
	public class MapObjectLayer
	{
		public string Name { get; set; }

		public List<MapObject> Objects { get; set; }

		public MapObjectLayer()
		{
			Objects = new List<MapObject>();
		}
	}
}
