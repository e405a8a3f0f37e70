/// <summary>
/// Little-endian codec: EncodeValue writes the low bytes of a value least significant first, so
/// 0x1234 over 2 bytes gives 34 12; DecodeValue reverses this.
/// </summary>
internal sealed class LittleEndianCodec : ByteConverter2
{
    public sealed override CodecKind Kind
    {
        get { return default(CodecKind); }
    }

    public sealed override bool IsLittleEndian()
    {
        return true;
    }

    protected override void EncodeValue(long value, int bytes, byte[] buffer, int index)
    {
        for (int i = 0; i < bytes; i++)
        {
            buffer[i+index] = (byte) (value & 0xff);
            value >>= 8;
        }
    }      

    protected override long DecodeValue(byte[] buffer, int index, int bytes)
    {
        long result = 0;
        for (int i = 0; i < bytes; i++)
        {
            // Reading from the last byte back to the first rebuilds the value, most significant
            // byte first.
            result = (result << 8) + buffer[index+ bytes - 1 - i];
        }
        return result;
    }

}
