/*
 * Plot settings reader that stores its scale-settings text as the plot view name and reads only
 * the owners as its tail.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal class PlotViewNameApplier : PlotSettingsObject2
{
    protected override void ReadScaleSettings()
    {
        plotSettings.PlotViewName = ReadText();
    }

    protected override void ReadTail()
    {
        ReadOwners();
    }
}
