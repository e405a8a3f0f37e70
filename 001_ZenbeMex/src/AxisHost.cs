/*
 * Adds a minimum value and a crossing axis to the chart axis pair contract.
 */
using ZenbeMex.Drawing.Charts;

internal interface AxisHost : IChartAxisPair
{
    int GetMinimumValue();

    ChartAxis GetCrossingAxis();
}
