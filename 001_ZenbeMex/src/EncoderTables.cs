/// <summary>
/// Builds the starting tables for a given dictionary size: three adaptive Huffman trees
/// pre-weighted with fixed increment counts, a 7168-byte prefill buffer, and three symbol numbers
/// placed above the 256 byte values. The constructor's order matters, because ComputeWindow sets
/// symbolCount and the length-symbol numbers that BuildLengthTree reads. All three trees are built
/// on the same BitCursor. After construction the object only hands these values out through
/// getters.
/// </summary>
internal class EncoderTables
{
    private readonly int dictionarySize;
    private AdaptiveHuffmanTree literalTree;
    private AdaptiveHuffmanTree distanceTree;
    private AdaptiveHuffmanTree lengthTree;
    private int firstLengthSymbol;
    private int secondLengthSymbol;
    private int thirdLengthSymbol;
    private int symbolCount;
    private byte[] prefill;
    private int windowLimit;
    internal EncoderTables(int size, BitCursor cursor)
    {
        dictionarySize = size;
        ComputeWindow();
        BuildLiteralTree(cursor);
        BuildDistanceTree(cursor);
        BuildLengthTree(cursor);
        BuildPrefill();
    }
    private void ComputeWindow()
    {
        int bits = 1;
        windowLimit = (1 + (1 << (3 * bits)) - 1);
        // Grows bits until 8^bits reaches the dictionary size. For example, a size of 4096 gives
        // limits of 8, 64, 512 and then 4096, stopping at bits = 4.
        while (GetWindowLimit() < dictionarySize)
        {
            bits++;
            windowLimit = (1 + (1 << (3 * bits)) - 1);
        }
        // These symbols are numbered from just past 256 plus 8 per bit step. With bits = 4 they
        // are 288, 289 and 290, and symbolCount is 291.
        firstLengthSymbol = 256 + 8 * bits;
        secondLengthSymbol = firstLengthSymbol + 1;
        thirdLengthSymbol = secondLengthSymbol + 1;
        symbolCount = thirdLengthSymbol + 1;
    }
    private void BuildLiteralTree(BitCursor cursor)
    {
        literalTree = new AdaptiveHuffmanTree(8, cursor);
        // Each of the eight symbols receives two increments, so every one starts with the same
        // count.
        for (int pass = 0; pass < 2; pass++)
        {
            for (int symbol = 0; symbol < 8; symbol++)
            {
                literalTree.IncrementPath(symbol);
            }
        }
    }
    private void BuildDistanceTree(BitCursor cursor)
    {
        distanceTree = new AdaptiveHuffmanTree(8, cursor);
        for (int pass = 0; pass < 2; pass++)
        {
            for (int symbol = 0; symbol < 8; symbol++)
            {
                distanceTree.IncrementPath(symbol);
            }
        }
    }
    private void BuildLengthTree(BitCursor cursor)
    {
        lengthTree = new AdaptiveHuffmanTree(symbolCount, cursor);
        // Symbols 256 and 257 receive one increment each, the first length symbol 12 and the
        // second 6. The third length symbol starts with none.
        lengthTree.IncrementPath(256);
        lengthTree.IncrementPath(257);
        for (int i = 0; i < 12; i++)
        {
            lengthTree.IncrementPath(firstLengthSymbol);
        }
        for (int i = 0; i < 6; i++)
        {
            lengthTree.IncrementPath(secondLengthSymbol);
        }
    }
    private void BuildPrefill()
    {
        // The buffer is filled exactly: 32 × 96 byte pairs take 6144 bytes, and 256 values
        // repeated four times take 1024, for 7168 in total.
        prefill = new byte[7168];
        int pos = 0;
        for (byte high = 0; high < 32; high++)
        {
            for (byte low = 0; low < 96; low++)
            {
                prefill[pos++] = high;
                prefill[pos++] = low;
            }
        }
        for (int value = 0; value < 256; value = value + 1)
        {
            prefill[pos++] = (byte)value;
            prefill[pos++] = (byte)value;
            prefill[pos++] = (byte)value;
            prefill[pos++] = (byte)value;
        }
    }
    internal byte[] GetPrefill()
    {
        return prefill;
    }
    internal AdaptiveHuffmanTree GetLiteralTree()
    {
        return literalTree;
    }
    internal AdaptiveHuffmanTree GetDistanceTree()
    {
        return distanceTree;
    }
    internal AdaptiveHuffmanTree GetLengthTree()
    {
        return lengthTree;
    }
    internal int GetFirstLengthSymbol()
    {
        return firstLengthSymbol;
    }
    internal int GetSecondLengthSymbol()
    {
        return secondLengthSymbol;
    }
    internal int GetThirdLengthSymbol()
    {
        return thirdLengthSymbol;
    }
    internal long GetWindowLimit()
    {
        return windowLimit;
    }
    internal int GetTotalSize()
    {
        // Counts the dictionary plus the 7168 prefill bytes from BuildPrefill, so a 4096-byte
        // dictionary gives 11264.
        return dictionarySize + 7168;
    }
}
