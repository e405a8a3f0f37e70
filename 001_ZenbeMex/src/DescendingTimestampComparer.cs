/*
 * Orders BorderSettings2 items by didm.egbl from largest to smallest. A larger right value yields
 * 1, so with left 5 and right 9, left is placed after right.
 */
using System.Collections.Generic;

internal sealed class DescendingTimestampComparer : IComparer<BorderSettings2>
{
    public DescendingTimestampComparer()
    {
    }

    public int Compare(BorderSettings2 left, BorderSettings2 right)
    {
        long difference = right.didm.egbl - left.didm.egbl;
        if (difference > 0)
        {
            return 1;
        }
        if (difference < 0)
        {
            return -1;
        }
        return 0;
    }
}
