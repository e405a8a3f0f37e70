/*
 * Holds the settings for a bubble chart series. The 3D flag lives in a field of its own. Bubble
 * scale, negative-bubble display and what the size represents are kept in the property bag
 * returned by GetProperties. MaxBubbleSize finds the largest bubble size across every series the
 * first time it is called and then reuses that value.
 */
using ZenbeMex.Drawing.Charts;

internal sealed class BubbleSeriesOptions : ChartAxisBase2
{
    private bool m_bBubble3D;
    /// <summary>
    /// NaN means the maximum has not been computed yet. Once any value is stored, even 0,
    /// MaxBubbleSize stops rescanning the series.
    /// </summary>
    private float m_fBubbleMax = float.NaN;

    public BubbleSeriesOptions()
    {
    }

    internal override OpaqueKind ChartTypeId()
    {
        return OpaqueKind.Bubble;
    }

    internal override ChartSeriesType SeriesType()
    {
        // The same Bubble chart type id covers both cases; only the series type changes with the
        // 3D flag.
        return Is3D() ? ChartSeriesType.Bubble3D : ChartSeriesType.Bubble;
    }

    internal bool Is3D()
    {
        return m_bBubble3D;
    }

    internal void Is3D(bool d)
    {
        m_bBubble3D = d;
    }

    internal int BubbleScale()
    {
        return (int)GetProperties().GetValue(AttributeKind.BubbleScale);
    }

    internal void BubbleScale(int d)
    {
        GetProperties().SetValue(AttributeKind.BubbleScale, d);
    }

    internal bool InvertNegative()
    {
        return (bool)GetProperties().GetValue(AttributeKind.ShowNegativeBubbles);
    }

    internal void InvertNegative(bool d)
    {
        GetProperties().SetValue(AttributeKind.ShowNegativeBubbles, d);
    }

    internal OpaqueChoice SizeFormat()
    {
        return (OpaqueChoice)GetProperties().GetValue(AttributeKind.SizeRepresents);
    }

    internal void SizeFormat(OpaqueChoice d)
    {
        GetProperties().SetValue(AttributeKind.SizeRepresents, d);
    }

    private void UpdateMaxBubbleSize()
    {
        // Starting from 0 means that no series, no points, or only blank points all give 0. For
        // example, sizes 3, blank and 7 give 7.
        m_fBubbleMax = 0f;

        foreach (ChartSeries seriesGroup in GetSeries())
        {
            for (int i = 0; i < seriesGroup.GetPointCount(); i++)
            {
                DataPoint point = seriesGroup.GetValues().GetPoint(i);
                if (!DataPoint.IsBlank(point))
                {
                    m_fBubbleMax = System.Math.Max(m_fBubbleMax, point.GetBubbleSize());
                }
            }
        }
    }

    internal float MaxBubbleSize()
    {
        if (float.IsNaN(m_fBubbleMax))
        {
            UpdateMaxBubbleSize();
        }

        return m_fBubbleMax;
    }
}
