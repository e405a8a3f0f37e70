/*
 * Flattens the series of all chart groups on a shape into one global sequence, in group order.
 * Each helper fetches the groups afresh through GetChartGroups, so global index N means the Nth
 * entry after concatenating the groups' GetSeries2 lists. IndexOfSeries and TrimPoints convert
 * between that global index and a group-local one, and each single-group branch gives the same
 * result its loop would.
 */
using System;
using System.Collections.Generic;

internal static class ChartSeriesHelper
{
    /// <summary>
    /// Provides a convenient way to enumerate all the chart groups used by a shape.
    /// </summary>
    internal static System.Collections.Generic.IEnumerable<ChartGroupBase> GetSeries(ZenbeMex.Drawing.Shape shape)
    {
        return GetChartGroups(shape);
    }

    static System.Collections.Generic.IList<ChartGroupBase> GetChartGroups(ZenbeMex.Drawing.Shape shape)
    {
        // The result of shape.fexa() is cast to ChartContainer, so a shape whose fexa() returns
        // another non-null type throws InvalidCastException here.
        return ((ChartContainer)shape.fexa()).GetDataSource().ejyy().fblp();
    }

    internal static ZenbeMex.Drawing.Charts.ChartSeries[] GetSeriesArray(ZenbeMex.Drawing.Shape shape)
    {
        System.Collections.Generic.IList<ChartGroupBase> charts = GetChartGroups(shape);
        var allSeries = new System.Collections.Generic.List<ZenbeMex.Drawing.Charts.ChartSeries>();

        if (charts.Count == 1)
        {
            allSeries.AddRange(charts[0].GetSeries2());
        }
        else
        {
            foreach (ChartGroupBase chart in charts)
                allSeries.AddRange(chart.GetSeries2());
        }

        return allSeries.ToArray();
    }

    internal static int IndexOfSeries(ZenbeMex.Drawing.Shape shape, ZenbeMex.Drawing.Charts.ChartSeries series)
    {
        System.Collections.Generic.IList<ChartGroupBase> charts = GetChartGroups(shape);

        if (charts.Count == 1)
            return charts[0].GetSeries2().buou(series);

        // Adds up the sizes of the groups already passed. With groups of 3 and 2 series, local
        // index 1 in the second group returns 3 + 1 = 4, and a series found in no group gives -1.
        int plottedSeriesTotal = 0;
        foreach (ChartGroupBase chart in charts)
        {
            int plottedSeriesIndex = chart.GetSeries2().buou(series);
            if (plottedSeriesIndex != -1)
                return plottedSeriesIndex + plottedSeriesTotal;

            plottedSeriesTotal += chart.GetSeries2().buot();
        }

        return -1;
    }

    internal static int GetPointCount(ZenbeMex.Drawing.Shape shape)
    {
        System.Collections.Generic.IList<ChartGroupBase> charts = GetChartGroups(shape);

        if (charts.Count == 1)
            return charts[0].GetSeries2().buot();

        int plottedSeriesTotal = 0;
        foreach (ChartGroupBase chart in charts)
            plottedSeriesTotal += chart.GetSeries2().buot();

        return plottedSeriesTotal;
    }

    internal static void TrimPoints(ZenbeMex.Drawing.Shape shape, int index)
    {
        foreach (ChartGroupBase chart in GetChartGroups(shape))
        {
            int plottedSeriesInChart = chart.GetSeries2().buot();
            // Subtracts each group's size until the index falls inside a group. With groups of 3
            // and 2, index 4 becomes local index 1 in the second group; an index at or past the
            // total reaches the throw.
            if (index >= plottedSeriesInChart)
                index -= plottedSeriesInChart;
            else
            {
                chart.GetSeries2().buor(index);
                return;
            }
        }

        throw new InvalidOperationException();
    }
}
