/*
 * Orders DataPoints by primary key, then by secondary key.
 */
using System;
using System.Collections.Generic;


internal sealed class ZoOrderComparer : IComparer<DataPoint>
{
    /// <summary>
    /// Constructor.
    /// </summary>
    public ZoOrderComparer()
    {
    }

    /// <summary>
    /// Compares two values.
    /// </summary>
    public int Compare(DataPoint first, DataPoint second)
    {
        // A non-zero primary comparison decides; only ties fall through, so equal primaries with
        // secondaries 2 and 5 give a negative result.
        if (!MathUtil.IsZero(first.GetPrimaryKey().CompareTo(second.GetPrimaryKey())))
        {
            return first.GetPrimaryKey().CompareTo(second.GetPrimaryKey());
        }

        if (first.GetSecondaryKey().CompareTo(second.GetSecondaryKey()) != 0)
        {
            return first.GetSecondaryKey().CompareTo(second.GetSecondaryKey());
        }

        return 0;
    }
}
