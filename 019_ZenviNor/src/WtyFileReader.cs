/*
 * Reads a packed colour through RecordReader4 and replaces the caller's record with a holder
 * wrapping the original; returns true unless reading throws.
 */
using System.IO;

internal sealed class WtyFileReader : RecordReaderBase
{
    internal override bool ReadFrom(ref ShapeRecord5 record, Stream stream)
    {
        ValueHolder10 holder = new ValueHolder10(record);
        BinaryReader reader = new BinaryReader(stream);
        holder.SetSlot((PackedColor5)new RecordReader4().ReadEntity(reader));
        record = holder;
        return true;
    }
}
