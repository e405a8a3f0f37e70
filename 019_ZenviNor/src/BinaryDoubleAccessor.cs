/// <summary>
/// Reads and writes 8-byte doubles in a bit buffer. Reading takes 8 bytes from bmul at the current
/// offset and advances bmum by 64 bits. Writing appends the value's bytes to the owner.
/// </summary>
internal sealed class BinaryDoubleAccessor : CadObjectBase2
{
    public double ReadDouble()
    {
        byte[] buffer = ByteConverter.ReadBytesFromBits(bmul, GetOffset(), 8);
        bmum += 64L;
        return ByteConverter.ReadDoubleAt(buffer, 0);
    }

    public void WriteDouble(double value)
    {
        BitBuffer bits = new BitBuffer(ByteConverter.ReadBytesFromBits(new BitBuffer(ByteConverter.ToBytesDouble(value), false), 0L, 8), false);
        GetOwner().AppendBits(bits);
    }
}
