/*
 * Adds an in-place Fisher–Yates shuffle to any IList, swapping each position from the end with a
 * random index at or before it.
 */
using System;
using System.Collections.Generic;

public static class ShuffleList
{
    private static readonly Random Rng = new Random();

    public static void Shuffle<T>(this IList<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = Rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}
