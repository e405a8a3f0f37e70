/*
 * Writes a PaletteData record body in a fixed order: d() as a uint, then hza(), then hzb() through
 * HeaderWriter2.d.
 */
using System.IO;

internal sealed class BinaryPayloadWriter : ComponentSerializer
{
    public BinaryPayloadWriter()
    {
    }

    internal override void WriteBody(RecordBase record, BinaryWriter writer)
    {
        // The cast throws InvalidCastException when the record is not PaletteData.
        PaletteData palette = (PaletteData)record;
        writer.Write((uint)palette.d());
        writer.Write(palette.hza());
        HeaderWriter2.d(palette.hzb(), writer);
    }
}
