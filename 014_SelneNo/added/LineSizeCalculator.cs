/// <summary>
/// Sizes of pixel lines: the bytes a run of bits takes, rounded up to whole bytes.
/// </summary>
internal static class LineSizeCalculator
{
    public static int BitsToBytes(long bits)
    {
        return (int)((bits + 7) / 8);
    }
}
