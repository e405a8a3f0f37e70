/*
 * Reads one entry in a fixed order: a 32-bit value cut to its low 16 bits as BrushStyle, then a
 * ByteQuadReader bounds record, then another 32-bit value.
 */
using System.IO;

internal sealed class RecordReader6 : HeaderReaderBase2
{
    public RecordReader6()
    {
    }

    internal override Record2 ReadEntry(BinaryReader reader)
    {
        ObjectRef record = new ObjectRef();
        record.d((BrushStyle)(ushort)reader.ReadUInt32());
        record.d((BoundsRecord)new ByteQuadReader().ReadEntry(reader));
        record.d((yR)reader.ReadUInt32());
        return record;
    }
}
