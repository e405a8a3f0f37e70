/*
 * Gives a chart context a category axis and a value axis. Each axis is built lazily from the
 * owner's major and minor type attributes and then cached, and the setters can replace either
 * cached axis.
 */
using ZenbeMex;
using ZenbeMex.Drawing.Charts;

/// <summary>
/// Abstract subclass of the chart.
/// Wraps a subchart that can have axes (pie chart does not have axes).
/// </summary>
internal abstract class ChartAxisBase2 : ChartContext, IChartAxisPair
{
    private ChartAxis categoryAxis;

    private ChartAxis valueAxis;

    protected ChartAxisBase2()
    {
    }

    internal override ChartContext Clone()
    {
        // The clone drops both cached axes, so it builds its own from its owner on first access
        // and never shares the source's axis objects.
        var blCh = (ChartAxisBase2)base.Clone();
        blCh.categoryAxis = null;
        blCh.valueAxis = null;
        return blCh;
    }

    public int GetMinorType()
    {
        return (int)GetOwner().GetAttribute(AttributeKind.MinorType);
    }

    public int GetMajorType()
    {
        return (int)GetOwner().GetAttribute(AttributeKind.MajorType);
    }

    public virtual ChartAxis GetCategoryAxis()
    {
        return categoryAxis ??= GetAxisFactory().CreateCategoryAxis(GetMajorType(), GetMinorType());
    }

    public virtual void SetCategoryAxis(ChartAxis axis)
    {
        categoryAxis = axis;
    }

    public virtual ChartAxis GetValueAxis()
    {
        return valueAxis ??= GetAxisFactory().CreateValueAxis(GetMajorType());
    }

    public virtual void SetValueAxis(ChartAxis axis)
    {
        valueAxis = axis;
    }
}
