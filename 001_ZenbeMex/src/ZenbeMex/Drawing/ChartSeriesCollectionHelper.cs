/*
 * Presents the series of every chart group in a shape's chart as one flat list, numbered group by
 * group in plot-area order. Each method fetches the group list again, so results match the chart
 * as it is at the time of the call. IndexOf, GetCount and RemoveAt use the same numbering by
 * adding up the series counts of earlier groups. A single group is read directly, with no offset
 * needed.
 */
using System;
using System.Collections.Generic;
using ZenbeMex.Drawing.Charts;

namespace ZenbeMex.Drawing
{
    internal static class ChartSeriesCollectionHelper
    {
        internal static IEnumerable<IChartGroup> GetChartGroups(Shape shape)
        {
            return GetChartGroupList(shape);
        }

        private static IList<IChartGroup> GetChartGroupList(Shape shape)
        {
            return ((DmlChart)shape.GetDmlChart()).GetChartSpace().GetPlotArea().GetChartGroups();
        }

        internal static ChartSeries[] GetSeries(Shape shape)
        {
            IList<IChartGroup> groups = GetChartGroupList(shape);
            List<ChartSeries> result = new List<ChartSeries>();
            if (groups.Count == 1)
            {
                result.AddRange((IEnumerable<ChartSeries>)groups[0].GetSeries());
            }
            else
            {
                // Groups are appended in list order, which fixes the flat numbering that IndexOf
                // and RemoveAt rely on.
                foreach (IChartGroup group in groups)
                {
                    result.AddRange((IEnumerable<ChartSeries>)group.GetSeries());
                }
            }
            return result.ToArray();
        }

        internal static int IndexOf(Shape shape, ChartSeries series)
        {
            IList<IChartGroup> groups = GetChartGroupList(shape);
            if (groups.Count == 1)
            {
                return groups[0].GetSeries().IndexOf(series);
            }

            // The offset is the total series count of the groups already searched. With groups of
            // 2 and 3 series, the series at position 1 of the second group gives 1 + 2 = 3.
            int offset = 0;
            foreach (IChartGroup group in groups)
            {
                int index = group.GetSeries().IndexOf(series);
                if (index != -1)
                {
                    return index + offset;
                }
                offset += group.GetSeries().GetCount();
            }
            // Returned when no group holds the series, including when there are no groups.
            return -1;
        }

        internal static int GetCount(Shape shape)
        {
            IList<IChartGroup> groups = GetChartGroupList(shape);
            if (groups.Count == 1)
            {
                return groups[0].GetSeries().GetCount();
            }

            int count = 0;
            foreach (IChartGroup group in groups)
            {
                count += group.GetSeries().GetCount();
            }
            return count;
        }

        internal static void RemoveAt(Shape shape, int index)
        {
            foreach (IChartGroup group in GetChartGroupList(shape))
            {
                int groupCount = group.GetSeries().GetCount();
                // With counts 2 and 3 and an index of 3, the index is at least 2, so it becomes 1
                // and is removed from the second group.
                if (index >= groupCount)
                {
                    index -= groupCount;
                }
                else
                {
                    group.GetSeries().RemoveAt(index);
                    return;
                }
            }
            // Reached when the index is at least the total series count, or when there are no
            // groups.
            throw new InvalidOperationException();
        }
    }
}
