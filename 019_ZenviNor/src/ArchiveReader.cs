/*
 * Reads a record laid out as a header entity, a 32-bit entry count, the entries, each giving a
 * data length, and one trailing byte block whose size is the sum of those lengths.
 */
using System.IO;

internal sealed class ArchiveReader
{
    internal bool ReadArchive(ref RecordWithTarget record, Stream stream)
    {
        ColorTableRecord2 colorTableRecord;
        BinaryReader binaryReader = new BinaryReader(stream);
        colorTableRecord = new ColorTableRecord2(record);
        colorTableRecord.SetColorTable((GridBox)new QuadIntReader().ReadEntity(binaryReader));
        uint count = binaryReader.ReadUInt32();
        uint dataLength = 0u;
        // Rejects a count above int.MaxValue or, on a seekable stream, above the bytes left,
        // before an array of that size is allocated.
        EnsureAvailable(stream, count);
        colorTableRecord.SetCount(count);
        colorTableRecord.SetEntries(new CompositeKey6[(int)count]);
        for (int i = 0; i < count; i++)
        {
            CompositeKey6 entry = (CompositeKey6)new UInt32RecordReader2().ReadEntry(binaryReader);
            // The running total is checked as a long, so it is bounded before ReadBytes casts it
            // to int.
            EnsureAvailable(stream, (long)dataLength + entry.GetSecond());
            dataLength += entry.GetSecond();
            colorTableRecord.GetEntries()[i] = entry;
        }
        colorTableRecord.SetData(binaryReader.ReadBytes((int)dataLength));
        record = colorTableRecord;
        return true;
    }

    private static void EnsureAvailable(Stream stream, long needed)
    {
        if (needed > int.MaxValue || (stream.CanSeek && needed > stream.Length - stream.Position))
        {
            throw new EndOfStreamException();
        }
    }

}
