/*
 * Wraps an Aspose.Slides chart as a comparison node. The constructor builds a style object, one
 * series comparison item per chart series and a title item, captures the chart's bounds, then
 * calls CollectChildItems. CollectChildItems copies the series items into the childNodes list,
 * plus the title item when the title has an overriding text frame. Position and size accessors
 * read and write the underlying chart directly, while the stored bounds stay as captured. GetKey
 * builds a text key from every data point value.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using Aspose.Slides;
using Aspose.Slides.Charts;
using GalnoRas.Comparison.Result;

/// <summary>
/// Chart shape
/// </summary>
internal sealed class ChartComparisonItem : ContainerStyleBase
{
    private readonly IChart chart;
    private ChartTitleStyle style;
    private List<ComparisonNode3> children;
    private List<StyleChangeInfo> styleChanges;
    private List<ItemNode> shapeChanges;
    private RectangleF bounds;
    private LabelBase titleItem;
    private GalnoRas.Comparison.Options.ChangeType changeType;

    /// <summary>
    /// The order matters: shapeChanges and titleItem must be filled before CollectChildItems runs,
    /// because it reads both through their getters.
    /// </summary>
    internal ChartComparisonItem(IChart chart)
    {
        this.styleChanges      = new List<StyleChangeInfo>();
        this.chart      = chart;
        this.style      = new GalnoRas.Comparison.Slides.Styles.ComparisonChartStyle(chart);
        this.shapeChanges      = new List<ItemNode>();
        foreach (var chartSeries in chart.ChartData.Series)
        {
            this.shapeChanges.Add(new ChartSeriesComparison(chartSeries));
        }

        this.titleItem      = new ChartTitleComparison(chart.ChartTitle);
        this.children      = new List<ComparisonNode3>();
        // The bounds are a snapshot: later SetLeft, SetWidth and similar calls change the chart
        // but not this rectangle.
        this.bounds      = new RectangleF(chart.X, chart.Y, chart.Width, chart.Height);
        this.CollectChildItems();
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override ChartTitleStyle ReadStyleTarget()
    {
        return this.style;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override void WriteStyleTarget(ChartTitleStyle a)
    {
        style = a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override List<ComparisonNode3> ReadChildren()
    {
        return this.children;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override void WriteChildren(List<ComparisonNode3> a)
    {
        children = a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override List<StyleChangeInfo> ReadStyleChanges()
    {
        return this.styleChanges;
    }

    /// <summary>
    /// This overload replaces the style change list, not the child list, even though it shares its
    /// name with the overload that sets children.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override void WriteChildren(List<StyleChangeInfo> a)
    {
        styleChanges = a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override List<ItemNode> GetShapeChanges()
    {
        return this.shapeChanges;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override void SetShapeChanges(List<ItemNode> a)
    {
        shapeChanges = a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override RectangleF ReadBounds()
    {
        return this.bounds;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override void WriteBounds(RectangleF a)
    {
        bounds = a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override LabelBase GetTitleItem()
    {
        return this.titleItem;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override void SetTitleItem(LabelBase a)
    {
        titleItem = a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetDisplayText()
    {
        return "Chart";
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override GalnoRas.Comparison.Options.ChangeType ReadChangeType()
    {
        return this.changeType;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override void WriteChangeType(GalnoRas.Comparison.Options.ChangeType a)
    {
        changeType = a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override float Height()
    {
        return this.chart.Height;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override void SetHeight(float a)
    {
        chart.Height = a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetChartType()
    {
        return chart.Type.ToString();
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override float Width()
    {
        return this.chart.Width;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override void SetWidth(float a)
    {
        chart.Width = a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override float Left()
    {
        return this.chart.X;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override void SetLeft(float a)
    {
        chart.X = a;
    }

    /// <summary>
    /// Returns the chart's Y coordinate, the same value that set the top of the stored bounds
    /// rectangle.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal override float Bottom()
    {
        return this.chart.Y;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override void SetBottom(float a)
    {
        chart.Y = a;
    }

    /// <summary>
    /// Each shape change is cast to ComparisonNode3, so every item in the list must derive from it.
    /// The appended entry is that same object, so WriteBounds stores back the bounds it already
    /// reports.
    /// </summary>
    internal void CollectChildItems()
    {
        foreach (var changeAffectedItem in GetShapeChanges())
        {
            childNodes.Add((ComparisonNode3)changeAffectedItem);
            childNodes[childNodes.Count - 1].WriteBounds(
                changeAffectedItem.ReadBounds());
        }

        // The title joins the child list only when its overriding text frame exists; a chart
        // without one contributes just its series.
        if (chart.ChartTitle.TextFrameForOverriding != null)
        {
            childNodes.Add((ComparisonNode3)GetTitleItem());
            childNodes[childNodes.Count - 1].WriteBounds(
                GetTitleItem().ReadBounds());
        }
    }

    /// <summary>
    /// Adds to the children list, which is separate from the childNodes list that CollectChildItems
    /// fills.
    /// </summary>
    internal override void AttachChild(ComparisonNode3 a)
    {
        this.ReadChildren().Add(a);
    }

    internal override object ReadSource()
    {
        return this.chart;
    }

    /// <summary>
    /// Concatenates every data point value of every series, in series order, with no separator. For
    /// example, values 3 and null give "DPVal: 3DPVal: NaN". A chart with no data points yields an
    /// empty string.
    /// </summary>
    internal override string GetKey()
    {
        var chartText = new StringBuilder();
        foreach (var series in chart.ChartData.Series)
        {
            foreach (var point in series.DataPoints)
            {
                // Null data is written as NaN so that the point still adds an entry to the key.
                var seriesValue = point.Value.Data != null ? point.Value.Data.ToString() : "NaN";
                chartText.Append("DPVal: " + seriesValue);
            }
        }

        return chartText.ToString();
    }
}
