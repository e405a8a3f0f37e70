/*
 * Gets and sets a category axis and a value axis, and returns two integer type codes.
 */
using ZenbeMex.Drawing.Charts;

internal interface IChartAxisPair
{
    int GetMinorType();

    int GetMajorType();

    ChartAxis GetCategoryAxis();

    void SetCategoryAxis(ChartAxis axis);

    ChartAxis GetValueAxis();

    void SetValueAxis(ChartAxis axis);
}
