/*
 * Stores five integer settings fixed at construction and derives buffer sizes from them, while
 * subclasses supply the encoder, the maximum symbol count and the padding size. Most derived sizes
 * start from the symbol count minus one and build on each other: the total byte count adds two
 * bytes per group to the index byte count, and the buffer size adds the level to that total.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal abstract class AlgorithmImpl
{
    private readonly int symbolCount;
    private readonly int bitDepth;
    private readonly int quality;
    private readonly int level;
    private readonly int padding;

    internal AlgorithmImpl(int symbolCount, int bitDepth, int quality, int level, int padding)
    {
        this.symbolCount = symbolCount;
        this.bitDepth = bitDepth;
        this.quality = quality;
        this.level = level;
        this.padding = padding;
    }

    internal int GetSymbolCount()
    {
        return symbolCount;
    }

    internal int GetBitDepth()
    {
        return bitDepth;
    }

    internal int GetQuality()
    {
        return quality;
    }

    internal int GetLevel()
    {
        return level;
    }

    internal int GetPadding()
    {
        return padding;
    }

    internal abstract Encoder CreateEncoder();

    internal abstract int GetMaxSymbolCount();

    internal abstract int GetPaddingSize();

    internal int GetPaletteSize()
    {
        // Gives two to the power of the bit depth, so a depth of 8 yields 256 entries.
        return 1 << GetBitDepth();
    }

    internal int GetMaxSymbol()
    {
        return GetSymbolCount() - 1;
    }

    internal int GetPackedByteCount()
    {
        return ((30 * (GetSymbolCount() - 1)) + 7) / 8;
    }

    internal int GetMaxIndex()
    {
        return GetSymbolCount() - 1;
    }

    internal int GetGroupCount()
    {
        // Counts groups of five indices, rounded up: 11 symbols give 10 indices and (10 + 4) / 5 =
        // 2 groups, while a single symbol gives 0 groups.
        return (GetMaxIndex() + 4) / 5;
    }

    internal int GetGroupBytes()
    {
        return 2 * GetGroupCount();
    }

    internal int GetIndexByteCount()
    {
        // Rounds the bit count up to whole bytes: depth 4 with 10 indices is 40 bits, so (40 + 7)
        // / 8 = 5 bytes.
        return (GetBitDepth() * GetMaxIndex() + 7) / 8;
    }

    internal int GetTotalByteCount()
    {
        return (2 * GetGroupCount() + GetIndexByteCount());
    }

    internal int GetDataByteCount()
    {
        return (GetBitDepth() * GetMaxIndex() + 7) / 8;
    }

    internal int GetIndexBytes()
    {
        return GetIndexByteCount();
    }

    internal int GetBufferSize()
    {
        return GetTotalByteCount() + GetLevel();
    }

    internal int GetDataBytes()
    {
        return GetDataByteCount();
    }
}
