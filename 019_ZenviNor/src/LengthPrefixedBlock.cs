/*
 * Writes a block as a header followed by the bytes from GetPayload. The header holds a size and
 * then the value of GetPayloadLength. The size is the payload array length plus
 * ConstantTable.HeaderLength, or 0 when zeroSize is set. When that total exceeds
 * ConstantTable.MaskValue + 1 and zeroSize is false, the header starts with 1 instead and carries
 * num3 after the payload length.
 */
using System.IO;

internal abstract class LengthPrefixedBlock
{
    protected abstract int GetPayloadLength();

    protected abstract void SetPayloadLength(int length);
    protected abstract byte[] GetPayload();

    public void WriteBlock(Stream stream, bool zeroSize)
    {
        long limit = (long)ConstantTable.MaskValue + 1L;
        byte[] array = GetPayload();
        long num = (long)array.Length + ConstantTable.HeaderLength;
        if (num <= limit)
        {
            long num2 = (zeroSize ? 0u : ((uint)num));
            using (BinaryDataWriter writer = new BinaryDataWriter(ByteOrder.ceek(), stream, false))
            {
                writer.Write((uint)num2);
                writer.Write(GetPayloadLength());
            }
        }
        else
        {
            long num3 = (zeroSize ? 0u : ((uint)num));
            using (BinaryDataWriter writer2 = new BinaryDataWriter(ByteOrder.ceek(), stream, false))
            {
                // With zeroSize, the oversized case writes the same short header as the small
                // case.
                if (zeroSize)
                {
                    writer2.Write((uint)num3);
                    writer2.Write(GetPayloadLength());
                }
                else
                {
                    writer2.Write(1u);
                    writer2.Write(GetPayloadLength());
                    writer2.Write(num3);
                }
            }
        }
        stream.Write(array, 0, array.Length);
    }
}
