/// <summary>
/// Holds five integers fixed at construction and derives byte lengths from them, while subclasses
/// add a codec factory and two lengths of their own. The derived sizes build on each other. The
/// inner count is one less than the stored count, and inner entries form groups of five with two
/// header bytes per group. Packed data takes bitWidth bits per inner entry, rounded up to whole
/// bytes. The total length is group headers plus packed data plus the stored trailer length.
/// </summary>
internal abstract class BlockLayoutInfo
{
    private readonly int count;
    private readonly int bitWidth;
    private readonly int offset;
    private readonly int trailerLength;
    private readonly int flagBits;

    abstract internal BitRotator CreateCodec();
    abstract internal int GetPrimaryLength();
    abstract internal int GetSecondaryLength();

    internal BlockLayoutInfo(
		int version,
		int size,
		int normalBlocks,
		int ecwMode1Bytes,
		int ecwMode2Bytes
	)
    {
        this.count = version;
        this.bitWidth = size;
        this.offset = normalBlocks;
        this.trailerLength = ecwMode1Bytes;
        this.flagBits = ecwMode2Bytes;
    }

    internal int GetCount()
    {
        return this.count;
    }

    internal int GetBitWidth()
    {
        return this.bitWidth;
    }

    internal int GetOffset()
    {
        return this.offset;
    }

    internal int GetTrailerLength()
    {
        return this.trailerLength;
    }

    internal int GetFlagBits()
    {
        return this.flagBits;
    }

    /// <summary>
    /// One slot per bit pattern, so a bit width of 8 gives 256.
    /// </summary>
    internal int GetTableSize()
    {
        return 1 << this.GetBitWidth();
    }

    internal int GetMaxIndex()
    {
        return this.GetCount() - 1;
    }

    internal int GetPackedByteLength()
    {
        // Thirty bits per inner entry, rounded up to whole bytes: a count of 5 gives (120 + 7) / 8
        // = 15, and a count of 1 gives 0.
        return (30 * (this.GetCount() - 1) + 7) / 8;
    }

    internal int GetInnerCount()
    {
        return this.GetCount() - 1;
    }

    internal int GetGroupCount()
    {
        // Ceiling division by five: 12 inner entries give 16 / 5 = 3 groups.
        return (this.GetInnerCount() + 4) / 5;
    }

    internal int GetGroupHeaderLength()
    {
        return 2 * this.GetGroupCount();
    }

    internal int GetPackedDataLength()
    {
        return ((this.GetBitWidth() * this.GetInnerCount()) + 7) / 8;
    }

    internal int GetTotalHeaderLength()
    {
        // With 3 groups and 15 packed bytes this is 6 + 15 = 21.
        return 2 * this.GetGroupCount() + this.GetPackedDataLength();
    }

    internal int GetPackedDataSize()
    {
        return ((this.GetBitWidth() * this.GetInnerCount()) + 7) / 8;
    }

    internal int GetDataOffset()
    {
        return this.GetPackedDataLength();
    }

    internal int GetTotalLength()
    {
        return this.GetTotalHeaderLength() + this.GetTrailerLength();
    }

    internal int GetPackedSize()
    {
        return this.GetPackedDataSize();
    }
}
