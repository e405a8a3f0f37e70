/// <summary>
/// Holds one decoding table: a short[] tree, an int[] of extra bits, a bit count, a maximum code
/// and a maximum length, which the constructor stores unchanged. Static code arrays and three
/// static table instances are shared across all tables.
/// </summary>
internal sealed class DecodeTable
{
    internal static readonly short[] CodeLengths;
    internal static readonly short[] CodeValues;

    internal static DecodeTable FirstTable;
    internal static DecodeTable SecondTable;
    internal static DecodeTable ThirdTable;

    internal short[] Tree;
    internal int[] ExtraBits;
    internal int BitCount;
    internal int MaxCode;
    internal int MaxLength;

    internal DecodeTable(short[] tree, int[] extraBits, int bitCount, int maxCode, int maxLength)
    {
        Tree = tree;
        ExtraBits = extraBits;
        BitCount = bitCount;
        MaxCode = maxCode;
        MaxLength = maxLength;
    }
}
