/*
 * Writes the metrics linked to a record into the stream through a new BinaryWriter and reports
 * success.
 */
using System.IO;

internal sealed class BinaryRecordWriter3 : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 record, Stream stream)
    {
        // Only a LinkedItemHolder2 is accepted; any other record type makes this cast throw
        // InvalidCastException.
        LinkedItemHolder2 holder = (LinkedItemHolder2)record;
        BinaryWriter writer = new BinaryWriter(stream);
        new MetricsWriter().WriteTo(writer, holder.GetLink2());
        return true;
    }
}
