/// <summary>
/// Writes the layout's plot view name as the extra plot data.
/// </summary>
internal class PlotViewInitializer : CadLayoutObject
{
    protected override void WriteExtraPlotData()
    {
        WriteString(Layout.PlotViewName);
    }
}
