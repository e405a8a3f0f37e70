/// <summary>
/// Pairs an ElementId with an IRenderHost, both fixed at construction, and returns them as the
/// first and second items. Both side kinds report PropertyBag2.byxq, and the chart and properties
/// go to the ElementFrame base.
/// </summary>
internal sealed class FixedPairDescriptor : ElementFrame
{
    private readonly ElementId chartAreaInfoField;
    private readonly IRenderHost chartDataField;

    internal FixedPairDescriptor(IEditableNameTree chart, PropertyBag2 properties, ElementId chartAreaInfo, IRenderHost chartData) : base(chart, properties)
    {
        this.chartAreaInfoField = chartAreaInfo;
        this.chartDataField = chartData;
    }

    internal override PropertyBag2 LeftKind()
    {
        return PropertyBag2.byxq;
    }

    internal override PropertyBag2 RightKind()
    {
        return PropertyBag2.byxq;
    }

    internal override ElementId GetFirstItem()
    {
        return this.chartAreaInfoField;
    }

    internal override IRenderHost GetSecondItem()
    {
        return this.chartDataField;
    }
}
