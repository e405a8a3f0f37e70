/*
 * Writes an XUi record to the stream as the RasterOpTable code for d, then kmc, v, c and t, and
 * always reports success.
 */
using System.IO;

internal sealed class InfoSerializer : ValueSerializer
{
    public InfoSerializer()
    {
    }

    internal override bool WriteRecord(RecordBase4 record, Stream stream)
    {
        XUi info = (XUi)record;
        // The writer is not disposed, because disposing it would also close the caller's stream.
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(RasterOpTable.GetCode(info.d()));
        writer.Write(info.kmc());
        writer.Write(info.v());
        writer.Write(info.c());
        writer.Write(info.t());
        return true;
    }
}
