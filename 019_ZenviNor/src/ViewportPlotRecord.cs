/*
 * Writes a layout's plot data in steps the base writer calls: three shade-plot values as small
 * integers, the viewport handle count, an owner handle record with code 5, and one code-4 handle
 * record per viewport handle.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal class ViewportPlotRecord : CadLayoutObject
{
    protected override void WritePaperData()
    {
        this.WriteSmallInt((short)this.Layout.ShadePlotMode);

        this.WriteSmallInt((short)this.Layout.ShadePlotResolutionLevel);
        this.WriteSmallInt(this.Layout.ShadePlotCustomDpi);
    }

    protected override void WriteViewData()
    {
        this.WriteInteger(this.Layout.ViewportHandles.Count);

    }

    protected override void WriteOwnerData()
    {
         this.GetEntries().Add(this.CreateHexHandleRecord(5, this.Layout.fpxz()));
    }

    protected override void WriteTail()
    {
        foreach (string dmsValue in this.Layout.ViewportHandles)
        {
            this.GetEntries().Add(this.CreateHexHandleRecord(4, dmsValue));
        }
    }
}
