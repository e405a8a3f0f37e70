/*
 * Reads a collection record in this order: two unsigned 32-bit values, then three integer pairs
 * through one shared pair reader, then raw bytes. The raw bytes run from the current position up
 * to the absolute stream position that record.dvnq() reports.
 */
using System.IO;

internal sealed class ResourceDeserializer : EntryReaderBase
{
    internal override RecordBase7 ReadEntry(BinaryReader reader)
    {
        CollectionRecord record = new CollectionRecord();
        record.dvnr(reader.ReadUInt32());
        record.dvnt(reader.ReadUInt32());
        IntPairReader2 pairReader = new IntPairReader2();
        record.dvnv(new ValuePair3[3]);
        record.dvnu()[0] = (ValuePair3)pairReader.ReadEntry(reader);
        record.dvnu()[1] = (ValuePair3)pairReader.ReadEntry(reader);
        record.dvnu()[2] = (ValuePair3)pairReader.ReadEntry(reader);
        // If that position is already behind the reader, the count is negative and ReadBytes
        // throws.
        int remaining = (int)((long)record.dvnq() - reader.BaseStream.Position);
        record.dvnx(reader.ReadBytes(remaining));
        return record;
    }
}
