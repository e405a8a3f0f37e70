using System;

/// <summary>
///     Base class for Huffman entropy encoders.
/// </summary>
internal abstract class HuffmanEncoderBase
{
    /// <summary>The bit stream writer.</summary>
    protected BitStreamWriter Settings;

    /// <summary>
    ///     Has the instance been initalized ?
    /// </summary>
    private bool initialized;

    /// <summary>The encoder state.</summary>
    private EncoderState imageSource;

    public abstract HuffmanTable[] GetHuffmanTables();

    public abstract void CollectStatistics(short[][] blocks);

    public abstract void Reset();

    public abstract void ApplyScanTables(short[][] tables);

    public abstract void Flush();

    public abstract void Finish();

    /// <summary>
    ///     Initializes a new instance of the <see cref="HuffmanEncoderBase" /> class.
    /// </summary>
    /// <param name="input">The encoder state.</param>
    /// <param name="context">The bit stream writer.</param>
    protected HuffmanEncoderBase(EncoderState input, BitStreamWriter context)
    {
        // Both arguments are required.
        if (input == null)
        {
            throw new ArgumentNullException(nameof(input));
        }

        if (context == null)
        {
            throw new ArgumentNullException(nameof(context));
        }

        SetImageSource(input);
        Settings = context;
    }

    protected static int DefaultWidth = 11;
    protected static int MinWidth = 10;
    protected static int MaxWidth = 15;
    protected static int MidWidth = 14;

    /// <summary>Gets a value indicating whether this is initialized.</summary>
    public bool IsInitialized()
        => initialized;

    protected void SetInitialized(bool value)
        => initialized = value;

    /// <summary>Gets the encoder state.</summary>
    public EncoderState GetImageSource()
        => imageSource;

    /// <summary>Sets the encoder state.</summary>
    /// <param name="input">The encoder state.</param>
    private void SetImageSource(EncoderState input)
        => imageSource = input;

    /// <summary>
    /// Builds a Huffman table from the symbol frequencies. BITS[i] holds the number
    /// of codewords of length i; code lengths are limited to 16 bits.
    /// </summary>
    internal static HuffmanTable BuildHuffmanTable(long[] freq)
    {
        // freq must hold 257 entries and is consumed. Merged entries are zeroed and freq[256] is
        // forced to 1.
        var table = new HuffmanTable();

        // Bits is indexed by code length up to 32 before limiting. codesize and others cover
        // symbols 0–256.
        byte[] bits = new byte[33];
        int[] codesize = new int[257];
        int[] others = new int[257];

        int symbolLow, i;
        for (i = 0; i < 257; i++)
        {
            // others chains symbols in the same subtree, and −1 ends a chain.
            others[i] = -1;
        }

        // This is necessary to guarantee that there will be no symbol with a code
        // length of 0.
        freq[256] = 1;

        while (true)
        {
            int index1 = -1;
            long value1 = long.MaxValue;

            for (i = 0; i <= 256; i++)
            {
                // Picks the smallest nonzero frequency, with ties going to the higher index.
                if (freq[i] != 0 && freq[i] <= value1)
                {
                    value1 = freq[i];
                    index1 = i;
                }
            }

            int index2 = -1;
            long value2 = long.MaxValue;

            for (i = 0; i <= 256; i++)
            {
                if ((freq[i] != 0) && (freq[i] <= value2) && (i != index1))
                {
                    value2 = freq[i];
                    index2 = i;
                }
            }

            // Merge the two.
            if (index2 < 0)
            {
                break;
            }

            // Every symbol in both chains gains one bit, and index2's chain is appended to the end
            // of index1's chain.
            freq[index1] += freq[index2];
            freq[index2] = 0;

            codesize[index1]++;
            while (others[index1] >= 0)
            {
                index1 = others[index1];
                codesize[index1]++;
            }

            others[index1] = index2;
            codesize[index2]++;
            while (others[index2] >= 0)
            {
                index2 = others[index2];
                codesize[index2]++;
            }
        }

        for (i = 0; i <= 256; i++)
        {
            if (codesize[i] != 0)
            {
                bits[codesize[i]]++;
            }
        }

        // Code lengths above 16 are not allowed, so the tree is adjusted.
        for (i = 32; i > 16; i--)
        {
            while (bits[i] > 0)
            {
                // Two codes of length i are removed. One moves up to i−1, and a code at the
                // nearest shorter length symbolLow is split into two codes at symbolLow+1, which
                // keeps the code set complete.
                symbolLow = i - 2;

                while (bits[symbolLow] == 0)
                {
                    symbolLow--;
                }

                bits[i] -= 2;
                bits[i - 1]++;
                bits[symbolLow + 1] += 2;
                bits[symbolLow]--;
            }
        }

        // One code of the longest remaining length is dropped to account for the reserved symbol
        // 256.
        while (bits[i] == 0)
        {
            i--;
        }

        bits[i]--;
        table.Bits = bits;

        // Symbols are sorted by code length.
        int p = 0;
        // HuffVal lists symbols 0–255 by ascending code length, then by symbol value, and symbol
        // 256 is never listed.
        for (i = 1; i <= 32; i++)
        {
            for (symbolLow = 0; symbolLow <= 255; symbolLow++)
            {
                if (codesize[symbolLow] == i)
                {
                    table.HuffVal[p] = (byte)symbolLow;
                    p++;
                }
            }
        }

        table.BuildTables();
        return table;
    }
}
