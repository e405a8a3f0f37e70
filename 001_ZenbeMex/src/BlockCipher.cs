/// <summary>
/// Wraps a key that CipherTables.zad builds from Size bytes, which can come from an array, an array
/// with an offset, a stream or a ready KeyHolder. Every later operation hands that key to
/// CipherTables.zab. Update and Digest apply the key to a caller's buffer or to a fresh one, and
/// ProcessBlock checks its arguments for each mode before it delegates.
/// </summary>
internal sealed class BlockCipher : CipherBase4
{
    private readonly CipherTables.KeyHolder key;

    public static readonly int Size = CipherTables.SecondLimit;

    /// <summary>
    /// ValidateLength runs before the chained constructor, so an array whose length differs from
    /// Size is rejected here; the offset overload makes no such length check.
    /// </summary>
    public BlockCipher(byte[] bytes) : this(ValidateLength(bytes), 0) { }

    public BlockCipher(byte[] bytes, int offset)
        : base(false)
    {
        key = CreateKey(bytes, offset);
    }

    public BlockCipher(System.IO.Stream stream) : base(false)
    {
        byte[] bytes = new byte[Size];
        // The count from Guard.CheckBuffer is compared with Size, so a stream that ends before
        // Size bytes raises EndOfStreamException instead of building a key from a partly filled
        // buffer.
        if (Size != Guard.CheckBuffer(stream, bytes))
            throw new System.IO.EndOfStreamException(StringTable2.Lookup(-2077760458));

        key = CreateKey(bytes, 0);
    }

    public BlockCipher(CipherTables.KeyHolder keyHolder) : base(false)
    {
        if (keyHolder == null)
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077760390));
        key = keyHolder;
    }

    public void Update(byte[] buffer, int offset)
    {
        CipherTables.zab(key, buffer, offset);
    }

    public byte[] Digest()
    {
        // The buffer starts zeroed, so the result is whatever zab writes into Size zero bytes with
        // this key.
        byte[] result = new byte[Size];
        Update(result, 0);
        return result;
    }

    public bool ProcessBlock(CipherTables.qc mode, byte[] data, byte[] source, int sourceOffset, int size, byte[] output, int outputOffset)
    {
        switch (mode)
        {
            case CipherTables.qc.Variable:
                if (data == null)
                    throw new System.ArgumentNullException(StringTable2.Lookup(-2077760393));
                if (data.Length > 255)
                    throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2077760404));
                return CipherTables.zab(output, outputOffset, key, data, source, sourceOffset, size);
            case CipherTables.qc.Fixed:
                if (data == null)
                    throw new System.ArgumentNullException(StringTable2.Lookup(-2077760359));
                if (data.Length > 255)
                    throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2077760362));
                // Only Fixed mode requires size to equal CipherTables.FirstLimit; Variable passes
                // size on unchecked, and both modes reject data longer than 255 bytes.
                if (CipherTables.FirstLimit != size)
                    throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2077760381));
                return CipherTables.zab(output, outputOffset, key, data, source, sourceOffset);
            default:
                throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2077760328));
        }
    }

    private static CipherTables.KeyHolder CreateKey(byte[] bytes, int offset)
    {
        return CipherTables.zad(bytes, offset) ?? throw new System.ArgumentException(StringTable2.Lookup(-2077760100));
    }

    private static byte[] ValidateLength(byte[] bytes)
    {
        if (bytes.Length != Size)
            throw new System.ArgumentException(StringTable2.Lookup(-2077760819) + Size.ToString(), StringTable2.Lookup(-2077760331));
        return bytes;
    }
}
