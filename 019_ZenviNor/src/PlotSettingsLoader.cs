/*
 * Loads plot settings. ReadScaleSettings stores the referenced view handle as text. ReadTrailing
 * reads three shorts: shade plot mode, resolution level and custom DPI. ReadExtraData later parses
 * the stored handle as hexadecimal, looks up the view and copies its name.
 */
using System.Globalization;
using ZenviNor.FileFormats.Cad.CadConsts;

internal class PlotSettingsLoader : CadObjectInitializer
{
    public override void ReadExtraData(EntityCollection entities)
    {
        long handle;
        // If the handle does not parse, or the entity found is not a CadViewRecord2, PlotViewName
        // is left unchanged.
        if (!long.TryParse(plotSettings.GetPlotViewHandle(), NumberStyles.HexNumber, null, out handle))
        {
            return;
        }

        CadViewRecord2 view = (object)entities.FindByHandle(handle) as CadViewRecord2;
        if (view == null)
        {
            return;
        }

        plotSettings.PlotViewName = view.GetView().Name;
    }

    protected override void ReadScaleSettings()
    {
        long handle = ComputeRelativeHandle(ReadObjectRef());
        plotSettings.SetPlotViewHandle(handle.ToString(ResourceStrings2.GetString(-923316904)));
    }

    protected override void ReadTrailing()
    {
        plotSettings.ShadePlotMode = (CadShadePlotMode)ReadShort();
        plotSettings.ShadePlotResolutionLevel = (CadShadePlotResolutionLevel)ReadShort();
        plotSettings.ShadePlotCustomDpi = ReadShort();
    }
}
