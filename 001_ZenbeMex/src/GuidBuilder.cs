/// <summary>
/// Packs the two big numbers of an expression into one buffer of twice the hint size. Each number
/// is padded to the hint length and then reversed in place, with the first number placed before the
/// second.
/// </summary>
internal static class GuidBuilder
{
    private static ByteSource2 BuildKeyBuffer(int sizeHintInBytes, Expression3 exponents)
    {
        byte[] key = new byte[sizeHintInBytes * 2];

        WriteReversed(exponents.bwoq().zpk(), key, 0, sizeHintInBytes);
        WriteReversed(exponents.bwor().zpk(), key, sizeHintInBytes, sizeHintInBytes);

        return ByteSequence.FromBuffer(key);
    }

    private static void WriteReversed(BigNumber src, byte[] dst, int arrayOffset, int len)
    {
        BigIntegerHelpers.WriteBytesPadded(src, dst, arrayOffset, len);
        System.Array.Reverse(dst, arrayOffset, len);
    }
}
