/*
 * Holds an ordered list of version names and looks one up by position. The index alone decides
 * which name is returned. Appending names keeps existing indices pointing at the same names, while
 * inserting or reordering changes what every later index returns.
 */
using System;
using System.Collections.Generic;

namespace ElysiumSkies.Common.Data
{
    public static class VersionList
    {
        /// <summary>
        /// As listed there are 50 names, so valid indices are 0 to 49. The list is a public mutable
        /// field, so other code can change its contents.
        /// </summary>
        public static List<string> Items = new List<string>()
        {
            "Mercury",
            "Venus",
            "Earth",
            "Luna",
            "Mars",
            "Deimos",
            "Phobos",
            "Ceres",
            "Jupiter",
            "Callisto",
            "Europa",
            "Ganymede",
            "Io",
            "Saturn",
            "Atlas",
            "Calypso",
            "Enceladus",
            "Fenrir",
            "Hyperion",
            "Iapetus",
            "Mimas",
            "Pan",
            "Pandora",
            "Phoebe",
            "Prometheus",
            "Rhea",
            "Tethys",
            "Titan",
            "Uranus",
            "Ariel",
            "Miranda",
            "Oberon",
            "Ophelia",
            "Portia",
            "Titania",
            "Umbriel",
            "Neptune",
            "Nereid",
            "Proteus",
            "Triton",
            "Pluto",
            "Charon",
            "Nix",
            "Hydra",
            "Kerberos",
            "Styx",
            "Eris",
            "Dysnomia",
            "Haumea",
            "Makemake"
        };

        /// <summary>
        /// There is no range check; an index outside the list throws ArgumentOutOfRangeException.
        /// </summary>
        public static string Version(int i)
        {
            return Items[i];
        }
    }
}
