/*
 * List of shape layouts that can drop items that overlap or lie close to others. Candidates are
 * marked first and then removed from the end, so indexes not yet visited stay valid.
 */
using System.Collections.Generic;

internal sealed class ShapeList2 : List<ShapeLayout5>
{
    public ShapeList2() : base()
    {
    }
    internal void RemoveOverlaps(float tolerance, bool removeContained, bool removeClose)
    {
        if (Count <= 1)
        {
            return;
        }
        int i, j, removedCount, k;
        bool[] removed = new bool[Count];
        removedCount = 0;
        for (i = 0; i < Count; i++)
        {
            for (j = i + 1; j < Count; j++)
            {
                // For each pair, the later item is marked when boiq holds for its bounds against
                // the earlier one, or when it is close to it. Otherwise the earlier item is marked
                // when it is close to the later. Marked items still take part in later
                // comparisons.
                if (removeContained && GeometryHelper.boiq(base[j].Bounds(), base[i].Bounds(), tolerance) || removeClose && base[j].IsCloseTo(base[i], tolerance))
                {
                    removed[j] = true;
                    removedCount++;
                }
                else if (removeClose && base[i].IsCloseTo(base[j], tolerance))
                {
                    removed[i] = true;
                    removedCount++;
                }
            }
        }
        if (removedCount > 0)
        {
            k = Count;
            while (--k >= 0)
            {
                if (removed[k])
                {
                    RemoveAt(k);
                }
            }
        }
    }
    internal void RemoveOverlapsAfter(int count)
    {
        int index = Count;
        // Walks backwards from the end down to count, removing any item whose bounds intersect one
        // of the first count items. For example, with count 2 and five items, items 4, 3 and 2 are
        // checked against items 0 and 1.
        while (--index >= count)
        {
            for (int j = 0; j < count; j++)
            {
                if (base[index].Bounds().IntersectsWith(base[j].Bounds()))
                {
                    RemoveAt(index);
                    break;
                }
            }
        }
    }
}
