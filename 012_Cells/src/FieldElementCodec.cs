/// <summary>
/// Converts a pair of big numbers to one byte array and back, each element taking
/// FieldSize.baya(order) bytes, with the first element first. Every value read or written goes
/// through CheckRange, which throws ArgumentException when anwl() is negative or anwc(order) is
/// non-negative.
/// </summary>
internal sealed class FieldElementCodec : IEncoder {
    public static readonly FieldElementCodec Instance = new FieldElementCodec();

    public BigNumber2[] EncodeParts(BigNumber2 order, byte[] data)
    {
        int size = FieldSize.baya(order);
        // The input must be exactly two elements long; for example, a size of 32 needs 64 bytes.
        if (data.Length != size * 2)
        {
            throw new System.ArgumentException(StringPool.Lookup(-188380000), StringPool.Lookup(-188380020));
        }

        return new BigNumber2[]
        {
            ReadElement(order, data, 0, size),
            ReadElement(order, data, size, size)
        };
    }

    public byte[] EncodeAll(BigNumber2 order, BigNumber2 first, BigNumber2 second)
    {
        int size = FieldSize.baya(order);
        byte[] result = new byte[size * 2];
        WriteElement(order, first, result, 0, size);
        WriteElement(order, second, result, size, size);
        return result;
    }

    protected BigNumber2 CheckRange(BigNumber2 order, BigNumber2 value)
    {
        BigNumber2 checkedValue = value;
        if (checkedValue.anwl() < 0)
        {
            throw new System.ArgumentException(StringPool.Lookup(-188380015), StringPool.Lookup(-188379288));
        }

        if (value.anwc(order) >= 0)
        {
            throw new System.ArgumentException(StringPool.Lookup(-188380015), StringPool.Lookup(-188379288));
        }

        return value;
    }

    protected BigNumber2 ReadElement(BigNumber2 order, byte[] data, int offset, int length)
    {
        // Reads the length-byte slice at offset as a number, then range-checks it.
        return CheckRange(order, new BigNumber2(1, data, offset, length));
    }

    protected void WriteElement(BigNumber2 order, BigNumber2 value, byte[] buffer, int offset, int length)
    {
        byte[] bytes = CheckRange(order, value).anwf();
        // Longer output drops its leading bytes: 33 bytes into 32 skips 1. Shorter output is
        // padded in front: 30 bytes gets 2 bytes of padding.
        int skip = System.Math.Max(0, bytes.Length - length);
        int count = bytes.Length - skip;
        int padding = length - count;
        // The padding span from offset to offset + padding is set with 0 before the value bytes go
        // after it.
        ByteUtil.mha(buffer, offset, offset + padding, (byte)0);
        System.Array.Copy((System.Array)bytes, skip, (System.Array)buffer, offset + padding, count);
    }
}
