/*
 * Turns a map name into its display text. The World map shows the current region name, and an
 * empty or null Globals.RegionName is first set to "Procia" as a side effect. Interior maps give
 * an empty string, and values not listed give "Unknown".
 */
using System;
using ElysiumSkies.Common.Maps;

namespace ElysiumSkies.Common.Extensions
{
	public static class MapNameExtensions
	{
		public static String ToString(this MapNames name)
		{
			//if no region name default to Procia
			if (string.IsNullOrEmpty(Globals.RegionName))
			{
				Globals.RegionName = "Procia";
			}

			switch (name)
			{
				case MapNames.World:
                    return Globals.RegionName;
				case MapNames.Procia:
					return "Procia Town";
				case MapNames.ProciaMine:
					return "Procia Mine";
				case MapNames.ProciaMine2:
					return "Procia Mine";
				case MapNames.TravellersCave:
					return "Travellers Cave";
                case MapNames.Shipwreck:
                    return "Shipwreck";
				case MapNames.ItharaSouth:
					return "Ithara";
                case MapNames.BetwixtTower:
                    return "Betwixt Tower";
				case MapNames.ProciaInterior:
				case MapNames.ItharaSouthInterior:
                case MapNames.BetwixtTowerInterior:
					return "";
				default:
					return "Unknown";
			}
		}
	}
}
