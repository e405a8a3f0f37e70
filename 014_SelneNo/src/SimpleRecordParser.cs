/*
 * Reads one big-endian 32-bit integer from the start of the data into an IntegerRecord2's Index.
 * Data shorter than four bytes throws PsdFormatException carrying the still-empty record, and any
 * bytes after the first four are ignored.
 */
using System;
using System.Runtime.CompilerServices;

[Label]
internal sealed class SimpleRecordParser : IChunkReader2
{
    public SimpleRecordParser()
    {
    }

    [SpecialName]
    public int GetCount()
    {
        return 1037;
    }

    public BinaryRecord ReadChunk(byte[] data)
    {
        IntegerRecord2 record = new IntegerRecord2();
        if (data.Length < 4)
        {
            throw new PsdFormatException(StringTable.GetString(1522748556), record);
        }

        record.Index = BigEndianConverter.ReadBigEndianInt32(data, 0);
        return record;
    }
}
