/*
 * Exposes a chart's series list and options, and sets or resets a series index.
 */
using System.Collections.Generic;
using ZenbeMex.Drawing.Charts;

internal interface IChartSeriesHost
{
    void SetSeriesIndex(int index);

    void ResetSeriesIndex();

    IList<ChartSeries> GetSeriesList();

    ChartContext GetSeriesOptions();
}
