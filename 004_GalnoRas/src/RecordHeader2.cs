/*
 * Reads a record header through a ShapeBinaryReader and remembers where that record ends, so the
 * stream can be moved past the record later.
 */
using System.IO;

internal sealed class RecordHeader2
{
    private readonly ShapeBinaryReader reader;
    private ContainerKind recordType;
    private int recordLength;
    private long recordEnd;

    public RecordHeader2(ShapeBinaryReader reader)
    {
        this.reader = reader;
    }

    /// <summary>
    /// The length is stored as a 32-bit count of 2-byte words and includes the 6-byte header; for
    /// example, wordCount 10 gives 20 bytes and an end of start + 20.
    /// </summary>
    public void ReadHeader()
    {
        long start = reader.BaseStream.Position;
        int wordCount = reader.ReadInt32();
        recordLength = wordCount * 2;
        recordType = (ContainerKind)reader.ReadUInt16();
        recordEnd = start + recordLength;
    }

    public void SeekToRecordEnd()
    {
        Stream stream = reader.BaseStream;
        stream.Position = recordEnd;
    }

    public ContainerKind GetRecordType()
    {
        return recordType;
    }

    public int GetRecordLength()
    {
        return recordLength;
    }

    public int GetPayloadLength()
    {
        // Subtracts the 6 header bytes, which are the Int32 plus the UInt16.
        return recordLength - 6;
    }

    /// <summary>
    /// Right after ReadHeader this equals GetPayloadLength, which is 14 when wordCount is 10.
    /// </summary>
    public int GetRemainingBytes()
    {
        return (int)(recordEnd - reader.BaseStream.Position);
    }
}
