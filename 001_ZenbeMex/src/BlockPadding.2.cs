/// <summary>
/// Pads a buffer from offset to its end with random bytes and stores the pad length in the last
/// byte, and ReduceMask reads that length back and checks it. Label(RandomSource3) must run before
/// FillZeros writes random bytes.
/// </summary>
internal sealed class BlockPadding : IPayloadWriter
{
    private RandomSource3 mRandom;

    public BlockPadding()
    {
    }

    public void Label(RandomSource3 random)
    {
        mRandom = KeyFactory.GetSecureRandom(random);
    }

    public string Label()
    {
        return StringTable2.Lookup(-2077758321);
    }

    public int FillZeros(byte[] input, int offset)
    {
        int count = input.Length - offset;

        if (count > 1)
        {
            mRandom.NextBytes(input, offset, count - 1);
        }

        input[input.Length - 1] = (byte)count;

        return count;
    }

    public int ReduceMask(byte[] input)
    {
        int count = input[input.Length - 1];

        // The sign bit is set when the count exceeds the buffer length or is zero: with length 16,
        // a last byte of 0 or 20 throws, while 5 returns 5.
        if (((input.Length - count) | (count - 1)) >> 31 != 0)
        {
            throw new CipherException2(StringTable2.Lookup(-2076847371));
        }

        return count;
    }
}
