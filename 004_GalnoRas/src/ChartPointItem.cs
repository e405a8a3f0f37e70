/*
 * Wraps one chart data point as a comparison node. The constructor keeps the point, builds a style
 * target from its format, and turns each paragraph of the label's overriding text frame into a
 * paragraph item in the inherited childNodes collection. The other members are plain accessors for
 * style changes, change type, children, bounds and style target, and the node's key comes from the
 * point's numeric value.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using Aspose.Slides;
using Aspose.Slides.Charts;
using GalnoRas.Comparison.Result;
using GalnoRas.Comparison.Options;

internal sealed class ChartPointItem : TextMeasureBase
{
    private List<GalnoRas.Comparison.Result.StyleChangeInfo> styleChanges;
    private GalnoRas.Comparison.Options.ChangeType changeType;
    private List<ComparisonNode3> children;
    private RectangleF bounds;
    private ChartTitleStyle styleTarget;
    private readonly IChartDataPoint dataPoint;

    internal ChartPointItem(IChartDataPoint element)
    {
        // The StyleChangeInfo overload of WriteChildren only sets the style-change list; starting
        // it empty makes ReadStyleChanges return an empty list instead of null.
        this.WriteChildren(new List<StyleChangeInfo>());
        this.dataPoint = element;
        this.WriteStyleTarget(new GalnoRas.Comparison.Slides.Styles.ComparisonFormatStyle(element.Format));
        foreach (IParagraph paragraph in ((IOverridableText)element.Label).TextFrameForOverriding.Paragraphs)
        {
            this.childNodes.Add(new ParagraphComparisonItem(paragraph));
        }

        // This sets the separate children list used by ReadChildren and AttachChild; before this
        // line runs, children is null.
        this.WriteChildren(new List<ComparisonNode3>());
    }

    internal override sealed List<StyleChangeInfo> ReadStyleChanges()
    {
        return this.styleChanges;
    }

    internal override sealed void WriteChildren(List<StyleChangeInfo> styleChanges)
    {
        this.styleChanges = styleChanges;
    }

    internal override string Label()
    {
        return this.childNodes.ToString();
    }

    public override string GetDisplayText()
    {
        return "DataPoint";
    }

    internal override ChangeType ReadChangeType()
    {
        return this.changeType;
    }

    internal override void WriteChangeType(ChangeType changeType)
    {
        this.changeType = changeType;
    }

    internal override sealed List<ComparisonNode3> ReadChildren()
    {
        return this.children;
    }

    internal override sealed void WriteChildren(List<ComparisonNode3> children)
    {
        this.children = children;
    }

    internal override RectangleF ReadBounds()
    {
        return this.bounds;
    }

    internal override void WriteBounds(RectangleF bounds)
    {
        this.bounds = bounds;
    }

    internal override sealed ChartTitleStyle ReadStyleTarget()
    {
        return this.styleTarget;
    }

    internal override sealed void WriteStyleTarget(ChartTitleStyle styleTarget)
    {
        this.styleTarget = styleTarget;
    }

    /// <summary>
    /// Appends to the list from ReadChildren, so it relies on the constructor having already set
    /// that list.
    /// </summary>
    internal override void AttachChild(ComparisonNode3 child)
    {
        this.ReadChildren().Add(child);
    }

    internal override object ReadSource()
    {
        return this.dataPoint;
    }

    /// <summary>
    /// The invariant culture keeps the key the same on every machine, e.g. a value of 1.5 gives
    /// "1.5" and never "1,5".
    /// </summary>
    internal override string GetKey()
    {
        return this.dataPoint.Value.ToDouble().ToString(CultureInfo.InvariantCulture);
    }
}
