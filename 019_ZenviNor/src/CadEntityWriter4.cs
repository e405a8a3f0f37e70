/// <summary>
/// Writes entity records with compact type and size fields.
/// </summary>
internal sealed class CadEntityWriter4 : PolylineWriter
{
    public override void WriteSignature()
    {
        // The signature is a fixed constant written through WriteInt64; the override takes no
        // input and writes the same value on every call.
        this.WriteInt64(3530L);
    }

    protected override void WriteType(int type)
    {
        // The type is narrowed to short before WriteCount, so a type above 32767 wraps to a
        // negative count.
        this.WriteCount((short)type);
    }

    protected override void WriteOffset(long offset)
    {
        this.WriteObjectHandle(offset);
    }

    /// <summary>
    /// The override is empty, so the flags passed in are dropped and nothing is written for them.
    /// </summary>
    protected override void WriteFlags(int flags)
    {
    }

    protected override int ComputeSize(ObjectEntry entry)
    {
        int typeBits = GetTypeFieldBits(entry.Type());
        int sizeBits = (CountSignificantBytes(entry.Size()) + 1) * 8;
        int dataBits = (int)entry.Stream().GetLength();
        // Every part is counted in bits, and the stream length is treated as a bit count. Example:
        // type 100 gives 10 bits; a size with 2 significant bytes gives (2+1)*8 = 24 bits; a
        // stream length of 50 gives a total of 84 bits, which pads to 88 and returns 11 bytes.
        int totalBits = typeBits + sizeBits + dataBits;
        if (totalBits % 8 != 0)
        {
            totalBits += 8 - totalBits % 8;
        }

        return totalBits / 8;
    }

    protected override void WriteTiming(ObjectEntry entry, long offset)
    {
        int typeBits = GetTypeFieldBits(entry.Type());
        int sizeBits = (CountSignificantBytes(entry.Size()) + 1) * 8;
        // This uses the same type and size bit widths as ComputeSize, plus 16 and the offset.
        // Example: type 600 (18 bits), a one-byte size (16 bits) and offset 4 give a shift of 54,
        // which is added to the current position.
        long shift = 16L + offset + typeBits + sizeBits;
        entry.SetPosition(entry.Position() + shift);
    }

    protected override long MeasureOffset(ObjectEntry entry)
    {
        int typeBits = GetTypeFieldBits(entry.Type());
        long bits = typeBits + entry.Stream().GetLength();
        if (bits % 8L != 0L)
        {
            bits += 8L - bits % 8L;
        }

        // The type bits plus the stream length are rounded up to a whole byte, then the current
        // position and the type bits are taken off again. Example: type 10 and length 70 give 80
        // bits; at position 0 the result is 70.
        return bits - entry.Position() - typeBits;
    }

    private int GetTypeFieldBits(int type)
    {
        // Types up to 255, or within 255 of 496, use the short 10-bit field; all others use 18
        // bits. Types from 256 to 495 fail both tests.
        if (type <= 255 || (type >= 496 && type - 496 <= 255))
        {
            return 10;
        }

        return 18;
    }
}
