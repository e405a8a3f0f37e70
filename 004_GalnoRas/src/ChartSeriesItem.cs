/*
 * Represents one chart series as a comparison node. It holds the series, a style target wrapping
 * the series format, and one point item per data point. The constructor fills the point list
 * before LinkChildren copies those points into the inherited childNodes collection. AttachChild
 * adds to a separate children list, and the remaining members are plain get/set pairs over private
 * fields.
 */
using System.Collections.Generic;
using System.Drawing;
using Aspose.Slides.Charts;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using GalnoRas.Comparison.Slides.Styles;

/// <summary>
///     Series Comparing Item
/// </summary>
internal sealed class ChartSeriesItem : ItemNode
{
    private readonly IChartSeries series;
    private List<StyleChangeInfo> styleChanges;
    private List<TextMeasureBase> points;
    private ChangeType changeType;
    private List<ComparisonNode3> children;
    private RectangleF bounds;
    private ChartTitleStyle styleTarget;

    /// <summary>
    ///     Gets Style Changes
    /// </summary>
    internal sealed override List<StyleChangeInfo> ReadStyleChanges()
    {
        return styleChanges;
    }

    internal sealed override void WriteChildren(List<StyleChangeInfo> value)
    {
        styleChanges = value;
    }

    internal sealed override List<TextMeasureBase> Points()
    {
        return points;
    }

    internal sealed override void Points(List<TextMeasureBase> value)
    {
        points = value;
    }

    public override string GetDisplayText()
    {
        return "Series";
    }

    /// <summary>
    ///     Gets the change type
    /// </summary>
    internal override ChangeType ReadChangeType()
    {
        return changeType;
    }

    internal override void WriteChangeType(ChangeType value)
    {
        changeType = value;
    }

    internal sealed override List<ComparisonNode3> ReadChildren()
    {
        return children;
    }

    internal sealed override void WriteChildren(List<ComparisonNode3> value)
    {
        children = value;
    }

    internal override object ReadSource()
    {
        return series;
    }

    internal override string GetKey()
    {
        // The series name is the matching key, so two series with the same name produce the same
        // key.
        return series.Name.ToString();
    }

    internal override RectangleF ReadBounds()
    {
        return bounds;
    }

    internal override void WriteBounds(RectangleF value)
    {
        bounds = value;
    }

    internal sealed override ChartTitleStyle ReadStyleTarget()
    {
        return styleTarget;
    }

    internal sealed override void WriteStyleTarget(ChartTitleStyle value)
    {
        styleTarget = value;
    }

    internal ChartSeriesItem(IChartSeries series)
    {
        // Every list is created here, so right after construction none of the readers returns
        // null.
        WriteChildren(new List<StyleChangeInfo>());
        this.series = series;
        WriteStyleTarget(new ComparisonFormatStyle(series.Format));
        Points(new List<TextMeasureBase>());

        // Points are added in the order the series enumerates its data points, and that order
        // carries over into childNodes.
        foreach (IChartDataPoint point in series.DataPoints)
        {
            Points().Add(new ChartPointItem(point));
        }

        WriteChildren(new List<ComparisonNode3>());
        // Must run after the point loop; called earlier it would find no points to link.
        LinkChildren();
    }

    internal override void AttachChild(ComparisonNode3 comparisonBaseItem)
    {
        ReadChildren().Add(comparisonBaseItem);
    }

    internal void LinkChildren()
    {
        foreach (TextMeasureBase dataPoint in Points())
        {
            // Each entry is cast to ComparisonNode3, so any point that is not one throws
            // InvalidCastException.
            childNodes.Add((ComparisonNode3)dataPoint);
        }
    }
}
