using System.Collections.Generic;

/// <summary>
/// Sorts larger dgch.egft values first; equal values compare as 0.
/// </summary>
internal sealed class OffsetDescendingComparer : IComparer<ovb>
{
    //==========================================
    public int Compare(ovb left, ovb right)
    {
        long difference = right.dgch.egft - left.dgch.egft;
        if (difference > 0L)
            return 1;
        if (difference < 0L)
            return -1;
        return 0;
    }
}
