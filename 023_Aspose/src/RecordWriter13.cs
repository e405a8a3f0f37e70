/*
 * Writes one record to a stream as kind, flags, mode and size, followed by the brush part and the
 * cell address, in an order that a reader must match.
 */
using System.IO;

internal sealed class RecordWriter13 : ReaderBase
{
    public RecordWriter13()
    {
    }

    internal override void WriteRecord(EmfPlusRecord record, Stream stream)
    {
        SerializedRecord serialized = (SerializedRecord)record;
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(serialized.GetKind());
        writer.Write((uint)serialized.GetFlags());
        writer.Write(serialized.GetMode());
        writer.Write(serialized.GetSize());
        BrushPartWriter.Write(serialized.GetBrushPart(), writer);
        RecordSerializer.WriteCellAddress(serialized.GetCellAddress(), writer);
        // The payload follows only when mode is 1, and other modes end after the cell address.
        if (serialized.GetMode() == 1u)
        {
            new PayloadWriter2().Write(serialized.GetPayload(), writer);
        }
    }
}
