/*
 * Builds a list of distinct random integers by drawing candidates and rejecting repeats until the
 * requested count is reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace _16Puzzle
{
    public class Helper
    {
        public static List<int> UniqueRandoms(Int32 Count, Int32 LowerBoundary, Int32 UpperBoundary)
        {
            List<Int32> randomslist = new List<Int32>(1);
            Int32 candidate = 0;
            Random randomizer = new Random();
            while (randomslist.Count < Count)
            {
                // The upper bound is exclusive. For example, Count 3 with bounds 0 and 16 yields
                // three different values from 0 to 15.
                candidate = randomizer.Next(LowerBoundary, UpperBoundary);
                if (!randomslist.Contains(candidate))
                {
                    randomslist.Add(candidate);
                }
            }
            return randomslist;
        } //UniqueRandoms
    }

}
