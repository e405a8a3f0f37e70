/// <summary>
/// Writes the plot settings' view name as the extra plot data string.
/// </summary>
internal class PlotViewNameEntry : PlotSettingsObject
{
    protected override void WriteExtraPlotData()
    {
        WriteString(plotSettings.PlotViewName);
    }
}
