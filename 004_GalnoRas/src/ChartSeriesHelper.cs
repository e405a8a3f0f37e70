/// <summary>
/// Looks up, counts and removes entries in a shape's chart series list. IndexOfSeries compares by
/// reference, so a distinct but equal series object is not found and the result is -1.
/// </summary>
internal static class ChartSeriesHelper
{
    internal static int IndexOfSeries(ZenbeMex.Drawing.Shape shape, ZenbeMex.Drawing.Charts.ChartSeries series)
    {
        for (int i = 0; i < shape.Chart.Series.Count; i++)
        {
            if ((object)shape.Chart.Series[i] == (object)series)
            {
                return i;
            }
        }

        return -1;
    }

    internal static int GetSeriesCount(ZenbeMex.Drawing.Shape shape)
    {
        return shape.Chart.Series.Count;
    }

    internal static void RemoveSeriesAt(ZenbeMex.Drawing.Shape shape, int index)
    {
        shape.Chart.Series.RemoveAt(index);
    }
}
