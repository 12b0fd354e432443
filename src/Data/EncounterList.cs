/*
 * Builds a weighted enemy table. Add records each enemy's frequency in Enemies and appends that
 * many copies of the enemy to a flat list. Next draws a random slot from that list, so an enemy
 * with frequency 3 is three times as likely as one with frequency 1. Add returns the list itself
 * so calls can be chained.
 */
using System;
using System.Collections.Generic;
using ElysiumSkies.Common.Data.Objects;
using ElysiumSkies.Common.Extensions;

namespace ElysiumSkies.Common.Data
{
    public class EncounterList
    {
        private List<EnemyNames> _data;

        public Dictionary<EnemyNames, int> Enemies { get; set; }

        public int EncounterRate { get; set; }

        public int Size => _data.Count;

        public EncounterList(int encounterRate)
        {
            Enemies = new Dictionary<EnemyNames, int>();
            EncounterRate = encounterRate;
            _data = new List<EnemyNames>();
        }

        public EncounterList Add(EnemyNames enemyName, int frequency)
        {
            // Dictionary.Add throws on an enemy that is already present, and it does so before any
            // copies are appended.
            Enemies.Add(enemyName, frequency);

            // A frequency of 3 appends three copies; zero or a negative frequency appends none.
            for (int i = 0; i < frequency; i++)
            {
                _data.Add(enemyName);
            }

            return this;
        }

        public Enemy Next()
        {
            // The upper bound is exclusive, so every index of the flat list can be drawn.
            var index = Globals.Random.Next(0, _data.Count);
            _data.Randomize();

            return Database.Enemy(_data[index]);
        }
    }
}
