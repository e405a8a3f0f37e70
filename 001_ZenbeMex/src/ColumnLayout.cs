using System;
using System.Collections.Generic;

/// <summary>
/// Maps level ids, kept in order, to column widths; every id in the list needs an entry in the
/// widths dictionary.
/// </summary>
internal class ColumnLayout
{
    protected int[] LevelIds;
    protected readonly IDictionary<int, double> Widths;

    protected ColumnLayout()
    {
        Widths = new Dictionary<int, double>();
    }

    /// <summary>
    /// Sums the widths up to the specified position, adding the given percentage of the width at that position.
    /// </summary>
    /// <param name="tabStop"></param>
    /// <returns></returns>
    internal double GetTotalWidth(ColumnSpec2 tabStop)
    {
        double result = 0;

        // Walks the columns in order; every column before the matching id adds its full width, and
        // the loop then stops at that id.
        for (int i = 0; i < GetCount(); i++)
        {
            int pos = LevelIds[i];
            double cur = Widths[pos];
            if (pos.Equals(tabStop.ewwv()))
            {
                // The matching column adds only its given percentage; widths 100 and 200 with 50%
                // at the second id give 100 + 100 = 200.
                result += (tabStop.ewwu() * cur) / 100;
                break;
            }
            result += cur;
        }
        return result;
    }

    /// <summary>
    /// Finds an index for the specified position, if any; otherwise negative.
    /// </summary>
    /// <param name="position"></param>
    /// <returns></returns>
    internal int IndexOf(int position)
    {
        for (int i = 0; i < LevelIds.Length; i++)
        {
            if (position.Equals(LevelIds[i]))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns a position at specified (1-based) index.
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    internal int GetLevelId(int index)
    {
        // Index one returns the first id; the upper check rejects an index beyond the length, so
        // an index equal to the length returns the last stored id.
        if (index <= 0)
        {
            throw new ArgumentException("Tab stop indexes are 1-based.");
        }
        if (index > LevelIds.Length)
        {
            throw new ArgumentException("No position stored for the specified index.");
        }
        return LevelIds[index - 1];
    }

    private int GetCount()
    {
        return LevelIds.Length;
    }
}
