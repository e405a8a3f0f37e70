/*
 * Writes a HatchData record to the stream: its point through QuadWriter, then its flags, then its
 * count, in that order.
 */
using System.IO;

internal sealed class MetaRecordWriter : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 record, Stream stream)
    {
        var hatch = (HatchData)record;
        var writer = new BinaryWriter(stream);
        new QuadWriter().WriteTo(writer, hatch.GetPoint());
        writer.Write(hatch.GetFlags6());
        writer.Write(hatch.GetCount());
        return true;
    }
}
