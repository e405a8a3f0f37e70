/*
 * Reads a plot settings record. It clears the buffer before the base body read. After the base
 * trailing data, it reads one object reference and stores its relative handle, formatted as text,
 * as the shade plot handle.
 */
using AcDbObjectType = ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType;

internal sealed class PlotSettingsRecord : PlotSettingsLoader
{
    public override void ReadBody()
    {
        this.ClearBuffer();
        base.ReadBody();
    }

    protected override void ReadTrailing()
    {
        base.ReadTrailing();
        long handle = this.ComputeRelativeHandle(this.ReadObjectRef());
        this.plotSettings.ShadePlotHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
    }

    internal override string ReadText() => this.ReadString();
}
