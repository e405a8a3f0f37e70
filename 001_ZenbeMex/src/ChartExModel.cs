/// <summary>
/// Supplies the category and value axes for a box-and-whisker series. Each axis is first looked up
/// in the collection from bbsa(); if none is found, one is created and registered there with cylj.
/// When bbsf() reports a funnel series, axes are chosen by the minor type and the orientations
/// swap, so the category axis runs vertically and reversed while the value axis runs horizontally.
/// The category axis is set up only on the first GetCategoryAxis call, tracked by axisConfigured.
/// The ids of axes this instance creates stay int.MinValue until creation, and IsAxisId matches
/// against them.
/// </summary>
internal sealed class ChartExModel : ChartAxisBase2
{
    private bool axisConfigured;

    private int categoryAxisId = -2147483648;

    private int valueAxisId = -2147483648;

    public ChartExModel()
    {
    }

    internal override ChartContext Clone()
    {
        return (ChartExModel)base.Clone();
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override OpaqueKind GetSeriesKind()
    {
        return OpaqueKind.BoxAndWhisker;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override ZenbeMex.Drawing.Charts.ChartSeriesType GetSeriesType()
    {
        return ZenbeMex.Drawing.Charts.ChartSeriesType.BoxAndWhisker;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ZenbeMex.Drawing.Charts.ChartAxis GetCategoryAxis()
    {
        ZenbeMex.Drawing.Charts.ChartAxis axis = bbsf() == ZenbeMex.Drawing.Charts.ChartSeriesType.Funnel ? bbsa().cylk(GetMinorType()) : bbsa().cylj(GetMajorType(), GetMinorType());
        if (axis == null)
        {
            ZenbeMex.Drawing.Charts.ChartAxis created = new ZenbeMex.Drawing.Charts.ChartAxis(ZenbeMex.Drawing.Charts.ChartAxisType.Category, this, bbsb(), true);
            created.fdga(GetMinorType());
            created.fdga(bbsa());
            bbsa().cylj(created);
            categoryAxisId = created.fdgc();
            axis = created;
        }

        if (!axisConfigured)
        {
            ConfigureCategoryAxis(axis);
        }

        return axis;
    }

    private void ConfigureCategoryAxis(ZenbeMex.Drawing.Charts.ChartAxis axis)
    {
        if (bbsf() == ZenbeMex.Drawing.Charts.ChartSeriesType.Funnel)
        {
            axis.fdga(AxisKind.Vertical);
            // The axis index flips: an axis whose fdgc() is 1 gets 0, and any other gets 1.
            axis.fdgf(!(axis.fdgc() == 1) ? 1 : 0);
            axis.ReverseOrder = true;
        }
        else
        {
            axis.fdga(AxisKind.Horizontal);
        }

        axisConfigured = true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ZenbeMex.Drawing.Charts.ChartAxis GetValueAxis()
    {
        bool isFunnel = bbsf() == ZenbeMex.Drawing.Charts.ChartSeriesType.Funnel;
        ZenbeMex.Drawing.Charts.ChartAxis axis = isFunnel ? bbsa().cylk(GetMinorType() == 0 ? 1 : 0) : bbsa().cylk(GetMajorType());
        if (axis == null)
        {
            ZenbeMex.Drawing.Charts.ChartAxis created = new ZenbeMex.Drawing.Charts.ChartAxis(ZenbeMex.Drawing.Charts.ChartAxisType.Value, this, bbsb(), true);
            // The new value axis takes the index opposite to the minor type: minor 0 gives 1, and
            // any other value gives 0.
            valueAxisId = GetMinorType() == 0 ? 1 : 0;
            created.fdga(valueAxisId);
            created.fdga(bbsa());
            created.Hidden = true;
            created.fdga(isFunnel ? AxisKind.Horizontal : AxisKind.Vertical);
            bbsa().cylj(created);
            axis = created;
        }

        return axis;
    }

    internal bool IsAxisId(int id)
    {
        return categoryAxisId == id || valueAxisId == id;
    }
}
