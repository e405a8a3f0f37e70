/*
 * Reads a shape's chart groups and treats the series of every group as one flat, zero-based
 * sequence. Each method fetches the group list through GetChartGroupList on every call. It then
 * either uses the sole group directly or walks the groups in list order, adding each group's count
 * as an offset. That shared ordering keeps the indices used by IndexOfSeries, GetSeriesCount and
 * RemoveSeriesAt in line with the array order of GetAllSeries.
 */
using System.Collections.Generic;

internal static class ChartSeriesHelper
{
    internal static System.Collections.Generic.IEnumerable<J2> GetChartGroups(ZenbeMex.Drawing.Shape shape)
    {
        return ChartSeriesHelper.GetChartGroupList(shape);
    }

    private static IList<J2> GetChartGroupList(ZenbeMex.Drawing.Shape shape)
    {
        // The shape's yd() result is cast to l3 and followed through C().L().G(). A non-null
        // result of another type makes the cast throw InvalidCastException.
        return ((l3)(object)shape.yd()).C().L().G();
    }

    internal static ZenbeMex.Drawing.Charts.ChartSeries[] GetAllSeries(ZenbeMex.Drawing.Shape shape)
    {
        IList<J2> list = ChartSeriesHelper.GetChartGroupList(shape);
        List<ZenbeMex.Drawing.Charts.ChartSeries> list2 = new List<ZenbeMex.Drawing.Charts.ChartSeries>();
        // The single-group branch yields the same array as the loop. With no groups the loop runs
        // zero times and an empty array is returned.
        if (list.Count == 1)
        {
            list2.AddRange((System.Collections.Generic.IEnumerable<ZenbeMex.Drawing.Charts.ChartSeries>)list[0].ea());
        }
        else
        {
            list2 = new List<ZenbeMex.Drawing.Charts.ChartSeries>();
            foreach (J2 current in list)
            {
                list2.AddRange((System.Collections.Generic.IEnumerable<ZenbeMex.Drawing.Charts.ChartSeries>)current.ea());
            }
        }
        return list2.ToArray();
    }

    internal static int IndexOfSeries(ZenbeMex.Drawing.Shape shape, ZenbeMex.Drawing.Charts.ChartSeries series)
    {
        IList<J2> list = ChartSeriesHelper.GetChartGroupList(shape);
        if (list.Count == 1)
        {
            return list[0].ea().h(series);
        }
        int num = 0;
        foreach (J2 current in list)
        {
            int num2 = current.ea().h(series);
            if (num2 != -1)
            {
                // The local index is offset by the counts of earlier groups. With groups of 3 and
                // 2 series, local index 1 in the second group returns 1 + 3 = 4.
                return num2 + num;
            }
            num += current.ea().j();
        }
        // Returns -1 when no group's h finds the series, which includes the case of an empty group
        // list.
        return -1;
    }

    internal static int GetSeriesCount(ZenbeMex.Drawing.Shape shape)
    {
        IList<J2> list = ChartSeriesHelper.GetChartGroupList(shape);
        if (list.Count == 1)
        {
            return list[0].ea().j();
        }
        // An empty group list leaves the total at 0.
        int num = 0;
        foreach (J2 current in list)
        {
            num += current.ea().j();
        }
        return num;
    }

    internal static void RemoveSeriesAt(ZenbeMex.Drawing.Shape shape, int index)
    {
        foreach (J2 current in ChartSeriesHelper.GetChartGroupList(shape))
        {
            int num = current.ea().j();
            // The index is made relative to each group in turn. With groups of 3 and 2 series,
            // index 4 becomes 1 after the first group, and then position 1 of the second group is
            // removed.
            if (index >= num)
            {
                index -= num;
            }
            else
            {
                current.ea().f(index);
                return;
            }
        }
        // Reached when the index is at or past the total series count, including when the shape
        // has no groups.
        throw new System.InvalidOperationException();
    }
}
