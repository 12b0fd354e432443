/*
 * A chainable builder for movement routes: a list of one-tile steps. Each method appends `times`
 * copies of one unit vector and returns the same list, so calls can be chained. Up adds (0, -1),
 * meaning y grows downward, and Wait adds (0, 0). For example, Right(2).Up() yields (1,0), (1,0),
 * (0,-1); a times of zero or less appends nothing.
 */
using ElysiumSkies.Common.Data;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace ElysiumSkies.Common.Patterns
{
    public class Pattern : List<Vector2>
    {
        public Pattern Up(int times = 1)
        {
            
            for (int i = 0; i < times; i++)
            {
                Add(new Vector2(0, -1));
            }

            return this;

        }

        public Pattern Down(int times = 1)
        {
            
            for (int i = 0; i < times; i++)
            {
                Add(new Vector2(0, 1));
            }

            return this;
        }

        public Pattern Left(int times = 1)
        {
            
            for (int i = 0; i < times; i++)
            {
                Add(new Vector2(-1, 0));
            }

            return this;
        }

        public Pattern Right(int times = 1)
        {
          
            for (int i = 0; i < times; i++)
            {
                Add(new Vector2(1, 0));
            }

            return this;
        }

        public Pattern Wait(int times = 1)
        {
           
            for (int i = 0; i < times; i++)
            {
                Add(new Vector2(0, 0));
            }

            return this;

        }
    }

}
