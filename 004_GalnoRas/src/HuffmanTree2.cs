/// <summary>
/// Huffman tree for inflate/deflate.
/// </summary>
[LabelAttribute2("Using java zip instead.")]
sealed class HuffmanTree2
{
    internal static readonly short[] LengthBase;

    internal static readonly short[] DistanceBase;

    internal static HuffmanTree2 LiteralTree;

    internal static HuffmanTree2 DistanceTree;

    internal static HuffmanTree2 LengthTree;

    internal short[] Codes;

    internal int[] Extra;

    internal int BaseValue;

    internal int TableALength;

    internal int TableBLength;

    /// <summary>
    /// Initializes the Huffman tree.
    /// </summary>
    internal HuffmanTree2(short[] codesA, int[] freqsA, int maxCodeLengthA, int tableALenA, int tableBLenA)
    {
        // The arrays are stored by reference and are not checked. freqsA ends up in Extra and
        // maxCodeLengthA in BaseValue, so code reading the fields sees those values under those
        // names.
        Codes = codesA;
        Extra = freqsA;
        BaseValue = maxCodeLengthA;
        TableALength = tableALenA;
        TableBLength = tableBLenA;
    }
}
