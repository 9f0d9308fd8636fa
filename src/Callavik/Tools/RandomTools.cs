/*
 * Selects a list element from game time instead of a random generator, so calls within the same
 * second return the same item.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Callavik.Tools
{
    public static class RandomTools
    {
        public static T PseudoSample<T>(IList<T> collection)
        {
            var count = collection.Count;
            if (count == 0)
                throw new InvalidOperationException(
                    "Sample from empty collection");
            else if (count == 1)
                return collection[0];
            // e.g. Time.time 7.4 with 3 items gives 7 % 3 = index 1.
            var idx = Mathf.FloorToInt(Time.time) % count;
            return collection[idx];
        }
    }
}
