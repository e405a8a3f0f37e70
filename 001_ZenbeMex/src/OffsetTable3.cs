/*
 * Reads an offset table from a byte array. A header parsed from the start of the array gives the
 * table position, the entry count, an end value and the stored base.
 */
using System.IO;

internal sealed class OffsetTable3
{
    private readonly long _dataLength;

    private readonly long[] _offsets;

    private OffsetTable3(long dataLength, long[] offsets)
    {
        _dataLength = dataLength;
        _offsets = offsets;
    }

    internal static OffsetTable3 Read(byte[] data, long pos, long dataLength)
    {
        BinaryReader binaryReader = new BinaryReader(new MemoryStream(data));
        vsu header = vsu.epxi(binaryReader);
        binaryReader.BaseStream.Position = (long)header.epxj();
        long[] array = new long[header.epxi() + 1];
        for (int i = 0; i < header.epxi(); i++)
        {
            // Each stored offset is relative, so pos plus dataLength is added to it. The extra
            // last slot holds the header's end value shifted the same way, giving count + 1
            // entries.
            array[i] = pos + dataLength + binaryReader.ReadInt64();
        }

        array[header.epxi()] = pos + dataLength + header.epxk();
        // The stored base is the header's epxl() value, not the dataLength argument.
        return new OffsetTable3(header.epxl(), array);
    }

    internal long GetBase()
    {
        return _dataLength;
    }

    internal long[] GetOffsets()
    {
        return _offsets;
    }
}
