/*
 * Builds a block from raw bytes by reading a big-endian 16-bit tag at the start of the array and
 * passing the whole array to the block type that tag selects.
 */
using System;

[StringValue]
sealed class CodecFactory
{
    public SerializableBlock Create(byte[] data)
    {
        switch (BigEndianConverter.ReadInt16BigEndian(data, 0))
        {
            case 0:
            case 3:
                return new BinaryHeaderRecord2(data);
            case 1:
            case 2:
            case 4:
            case 5:
                return new TriangleRecord(data);
            case 6:
                return new ZeroHeaderBlock(data);
            case 7:
                return new BitmapHeader2(data);
            case 8:
                return new BooleanValue2(data);
            default:
                // Tags outside 0 to 8 have no block type and throw.
                throw new ArgumentOutOfRangeException();
        }
    }
}
