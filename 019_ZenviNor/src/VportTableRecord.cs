/*
 * Writes the viewport-specific parts of a viewport table entry: the render mode as one byte, and a
 * block of UCS data.
 */
using ZenviNor.FileFormats.Cad.CadTables;

internal class VportTableRecord : ViewportTableEntry
{
    public VportTableRecord(BitWriter5 writer, CadVportTableObject viewport, DimensionData document) : base(writer, viewport, document)
        => this.SetViewport(viewport);

    protected override void WriteReservedA()
    {
        this.__n4f15cd886e932d23ddabbeec((byte)this.GetViewport().RenderMode);
        return;
    }

    /// <summary>
    /// Two flags, false then true, precede the UCS origin, X axis, Y axis, elevation and UCS type;
    /// this order fixes the written layout.
    /// </summary>
    protected override void WriteReservedC()
    {
        this.WriteFlag(false);
        this.WriteFlag(true);
        this.WritePoint3D(this.GetViewport().UcsOrigin);
        this.WritePoint3D(this.GetViewport().UcsXaxis);
        this.WritePoint3D(this.GetViewport().UcsYaxis);
        this.WriteDouble(this.GetViewport().Elevation);
        this.WriteSmallInt(this.GetViewport().UcsType);
        return;
    }
}
