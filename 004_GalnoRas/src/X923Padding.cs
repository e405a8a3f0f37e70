/// <summary>
/// Applies X9.23 padding to a block. Bytes from offset b up to the second-to-last are filled with
/// zeros, or with random values once a source is set. The last byte holds the pad count. Removal
/// reads that count back and rejects counts larger than the block.
/// </summary>
internal sealed class X923Padding : IByteAccumulator
{
    private RandomSource2 randomSource;

    public void SetRandomSource(RandomSource2 a)
    {
        randomSource = a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string PaddingName() => "X9.23";

    public int AddPadding(byte[] a, int b)
    {
        // For a 16-byte block with b = 10, the pad count is 6: bytes 10–14 are filled and byte 15
        // becomes 6.
        byte c = (byte)(a.Length - b);
        while (b < a.Length - 1)
        {
            if (randomSource == null)
            {
                a[b] = 0;
            }
            else
            {
                a[b] = (byte)randomSource.NextInt();
            }
            b++;
        }
        a[b] = c;

        return c;
    }

    public int RemovePadding(byte[] a)
    {
        int b = a[a.Length - 1] & 255;

        if (b > a.Length)
        {
            throw new PaddingException2("pad block corrupted");
        }

        return b;
    }
}
