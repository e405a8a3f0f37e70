/*
 * Compares two lists element by element with Equals. The same reference or two nulls count as
 * equal; one null or different counts do not.
 */
using System;
using System.Collections.Generic;

internal static class ListEqualityHelper
{
    public static bool SequenceEquals<T>(List<T> x, List<T> y)
    {
        if ((object)x == (object)y) return true;

        if (x == null || y == null) return false;

        if (x.Count != y.Count) return false;

        for (int i = 0; i < x.Count; i++)
        {
            if (!x[i].Equals(y[i])) return false;
        }

        return true;
    }
}
