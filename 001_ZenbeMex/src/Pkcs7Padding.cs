/// <summary>
/// Adds and checks padding in which every pad byte holds the pad length: it fills a block from an
/// offset to its end, and on removal it validates against the last byte.
/// </summary>
internal sealed class Pkcs7Padding : IPayloadWriter
{
    public Pkcs7Padding()
    {
    }

    public void Label(RandomSource3 random)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string Label()
    {
        return StringTable2.Lookup(-2076847367);
    }

    public int FillZeros(byte[] block, int offset)
    {
        // Example: a 16-byte block with offset 12 gets four bytes of value 4, and 4 is returned.
        int num = block.Length - offset;
        byte b = (byte)num;
        while (offset < block.Length)
        {
            block[offset++] = b;
        }
        return num;
    }

    public int ReduceMask(byte[] block)
    {
        int num = block[block.Length - 1];
        int num2 = block.Length - num;
        // This is negative when the pad length is 0 or larger than the block; the loop then checks
        // every trailing byte with no early exit.
        int num3 = (num2 | (num - 1)) >> 31;
        for (int i = 0; i < block.Length; i++)
        {
            num3 |= (block[i] ^ num) & ~((i - num2) >> 31);
        }
        if (num3 != 0)
        {
            throw new CipherException2(StringTable2.Lookup(-2076847371));
        }
        return num;
    }
}
