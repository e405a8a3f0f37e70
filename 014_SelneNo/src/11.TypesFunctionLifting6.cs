/// <summary>
/// Little-endian integer codec. WriteInteger stores the lowest byte first: 0x1234 with two bytes
/// gives 0x34 at offset and 0x12 after it. ReadInteger walks from the last byte back and shifts
/// each one in, which rebuilds 0x1234. Bytes past byteCount are dropped on write, and shorter reads
/// are not sign-extended.
/// </summary>
internal sealed class IntegerCodec : EndianBitConverter2
{
    [System.Runtime.CompilerServices.SpecialName]
    public sealed override ByteOrder GetConverter()
    {
        return default(ByteOrder);
    }

    public sealed override bool IsLittleEndian()
    {
        return true;
    }

    protected override void WriteInteger(long value, int byteCount, byte[] buffer, int offset)
    {
        for (int i = 0; i < byteCount; ++i)
        {
            buffer[i + offset] = (byte)value;
            value >>= 8;
        }
    }

    protected override long ReadInteger(byte[] buffer, int offset, int byteCount)
    {
        long result = 0;
        for (int i = 0; i < byteCount; ++i)
        {
            result = (result << 8) | buffer[offset + byteCount - 1 - i];
        }

        return result;
    }
}
