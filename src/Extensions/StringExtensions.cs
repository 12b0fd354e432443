/*
 * Parses stored strings back into enums. Matching is exact and case-sensitive. Any string not
 * listed, including null, falls back to a default instead of throwing.
 */
using System;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Maps;
using ElysiumSkies.Common.Time;

namespace ElysiumSkies.Common.Extensions
{
	public static class StringExtensions
	{
        /// <summary>
        /// Anything other than "Female" gives Male.
        /// </summary>
        public static Gender ToGender(this String input)
        {
            switch (input)
            {
                case "Male":
                    return Gender.Male;
                case "Female":
                    return Gender.Female;
                default:
                    return Gender.Male;
            }
        }

		/// <summary>
		/// Only the nine names listed parse; any other map name string gives World.
		/// </summary>
		public static MapNames ToMapName(this String input)
		{
			switch (input)
			{
				case "World":
					return MapNames.World;
				case "Procia":
					return MapNames.Procia;
                case "ProciaMine":
                    return MapNames.ProciaMine;
                case "ProciaMine2":
                    return MapNames.ProciaMine2;
				case "TravellersCave":
					return MapNames.TravellersCave;
				case "ItharaSouth":
					return MapNames.ItharaSouth;
                case "ItharaSouthInterior":
					return MapNames.ItharaSouthInterior;
				case "ProciaInterior":
					return MapNames.ProciaInterior;
                case "Intro":
                    return MapNames.Intro;
				default:
					return MapNames.World;
			}
		}

		/// <summary>
		/// Eight names are recognised; anything else gives Noon.
		/// </summary>
		public static TimeOfDay ToTimeOfDay(this String input)
		{
			switch (input)
			{
				case "Midnight":
					return TimeOfDay.Midnight;
				case "Night":
					return TimeOfDay.Night;
				case "Dawn":
					return TimeOfDay.Dawn;
				case "Day":
					return TimeOfDay.Day;
				case "Noon":
					return TimeOfDay.Noon;
				case "Afternoon":
					return TimeOfDay.Afternoon;
				case "Dusk":
					return TimeOfDay.Dusk;
				case "Evening":
					return TimeOfDay.Evening;
				default:
					return TimeOfDay.Noon;
			}
		}
	}
}
