/*
 * Uses the front and back clipping hooks to read the viewport's ShadePlotMode as a short and write
 * it as a small int.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg;

internal class ViewportShadeSync : ViewportSettingsRecord
{
    protected override void ReadFrontClipping()
    {
        GetViewport().ShadePlotMode = ReadShort();
    }

    protected override void ReadBackClipping()
    {
        reader.WriteSmallInt(GetViewport().ShadePlotMode);
    }
}
