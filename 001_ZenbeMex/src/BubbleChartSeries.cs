/*
 * Bubble chart series that reports the Bubble or Bubble3D series type from a local flag. It keeps
 * bubble scale, negative-bubble display and size representation in the store reached through
 * zob().afjo, and caches the largest bubble size across the series returned by znv().
 */
using System;
using ZenbeMex.Drawing.Charts;

internal sealed class BubbleChartSeries : ChartSeries2
{
    private bool is3D;
    /// <summary>
    /// NaN marks the maximum as not yet computed; nothing in this class sets it back to NaN, so
    /// later changes to the points are not reflected.
    /// </summary>
    private float maxBubbleSize = float.NaN;

    [System.Runtime.CompilerServices.SpecialName]
    internal override ChartTypeCode GetChartTypeCode()
    {
        return ChartTypeCode.Bubble;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override ChartSeriesType GetSeriesType()
    {
        if (!Is3D())
            return ChartSeriesType.Bubble;
        return ChartSeriesType.Bubble3D;
    }

    internal bool Is3D()
    {
        return is3D;
    }

    internal void Set3D(bool value)
    {
        is3D = value;
    }

    internal int GetBubbleScale()
    {
        return (int) zob().afjo(PropertyKey.BubbleScale);
    }

    internal void SetBubbleScale(int value)
    {
        zob().afjo(PropertyKey.BubbleScale, value);
    }

    internal bool GetShowNegativeBubbles()
    {
        return (bool) zob().afjo(PropertyKey.ShowNegativeBubbles);
    }

    internal void SetShowNegativeBubbles(bool value)
    {
        zob().afjo(PropertyKey.ShowNegativeBubbles, value);
    }

    internal SizeRepresentation GetSizeRepresentation()
    {
        return (SizeRepresentation) zob().afjo(PropertyKey.SizeRepresentation);
    }

    internal void SetSizeRepresentation(SizeRepresentation value)
    {
        zob().afjo(PropertyKey.SizeRepresentation, value);
    }

    /// <summary>
    /// Starts at 0, so the result is never negative and is 0 when no point counts; points for which
    /// DataPoint.aamj is true are skipped.
    /// </summary>
    private void ComputeMaxBubbleSize()
    {
        maxBubbleSize = 0.0f;
        foreach (ChartSeries series in znv())
        {
            for (int i = 0; i < series.fedn(); i++)
            {
                DataPoint point = series.fedy().cfli(i);
                if (DataPoint.aamj(point))
                    continue;
                maxBubbleSize = Math.Max(maxBubbleSize, point.aams());
            }
        }
    }

    internal float GetMaxBubbleSize()
    {
        if (float.IsNaN(maxBubbleSize))
        {
            ComputeMaxBubbleSize();
        }

        return maxBubbleSize;
    }
}
