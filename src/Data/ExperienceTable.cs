/*
 * Maps each level to an experience total through an indexer over a fixed list.
 */
using System;
using System.Collections.Generic;

namespace ElysiumSkies.Common.Data
{
    public class ExperienceTable
    {
        public List<int> Data { get; set; }

        /// <summary>
        /// There is no bounds check: the list as built has 30 entries, so a level outside 0 to 29
        /// makes the lookup throw.
        /// </summary>
        public int this[int level]
        {
            get
            {
                return Data[level];
            }
        }

        public ExperienceTable()
        {
            Data = new List<int>()
            {
                0, 7, 23, 47, 110, 220, 450, 800, 1300, 2000, 2900, 4000, 5500, 7500, 10000, 13000,
                16000, 19000, 22000, 26000, 30000, 34000, 38000, 42000, 46000, 50000, 54000, 58000, 62000, UInt16.MaxValue
            };
        }
    }
}
