/*
 * Tests an integer code and a character against a primary and a secondary rule set, each a sorted
 * code list plus character ranges, and carries a float factor for callers. Each match method
 * checks the code list first and falls back to the ranges.
 */
using System;

internal sealed class CodeFilter
{
    private HexRange[] primaryRanges;

    private HexRange[] secondaryRanges;

    private int[] primaryCodes;

    private int[] secondaryCodes;

    private float factor;

    internal CodeFilter(int[] a, int[] b, HexRange[] c, HexRange[] g, float i)
    {
        this.primaryCodes = a;
        this.secondaryCodes = b;
        this.primaryRanges = c;
        this.secondaryRanges = g;
        this.factor = i;
        if (a != null)
        {
            Array.Sort(this.primaryCodes);
        }
        if (b != null)
        {
            Array.Sort(this.secondaryCodes);
        }
    }

    internal float GetFactor()
    {
        return this.factor;
    }

    internal bool IsPrimaryMatch(int a, string b)
    {
        if (this.primaryCodes != null && Array.BinarySearch(this.primaryCodes, a) >= 0)
        {
            return true;
        }
        // An empty string cannot match a range, and only its first character is tested. Example:
        // codes {3, 1} sort to {1, 3}, so IsPrimaryMatch(3, "") is true and IsPrimaryMatch(2, "")
        // is false.
        if (b.Length < 1)
        {
            return false;
        }
        char c = b[0];
        // The range arrays have no null check, so they must be non-null whenever the code lookup
        // misses.
        for (int i = 0; i < this.primaryRanges.Length; i = i + 1)
        {
            if (this.primaryRanges[i].Contains((int)c))
            {
                return true;
            }
        }
        return false;
    }

    internal bool IsPrimaryMatch(int a, char b)
    {
        if (this.primaryCodes != null && Array.BinarySearch(this.primaryCodes, a) >= 0)
        {
            return true;
        }
        for (int i = 0; i < this.primaryRanges.Length; i = i + 1)
        {
            if (this.primaryRanges[i].Contains((int)b))
            {
                return true;
            }
        }
        return false;
    }

    internal bool IsSecondaryMatch(int a, string b)
    {
        if (this.secondaryCodes != null && Array.BinarySearch(this.secondaryCodes, a) >= 0)
        {
            return true;
        }
        if (b.Length < 1)
        {
            return false;
        }
        char c = b[0];
        for (int i = 0; i < this.secondaryRanges.Length; i = i + 1)
        {
            if (this.secondaryRanges[i].Contains((int)c))
            {
                return true;
            }
        }
        return false;
    }

    internal bool IsSecondaryMatch(int a, char b)
    {
        if (this.secondaryCodes != null && Array.BinarySearch(this.secondaryCodes, a) >= 0)
        {
            return true;
        }
        for (int i = 0; i < this.secondaryRanges.Length; i = i + 1)
        {
            if (this.secondaryRanges[i].Contains((int)b))
            {
                return true;
            }
        }
        return false;
    }
}
