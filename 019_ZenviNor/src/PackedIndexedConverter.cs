internal partial class PackedIndexedConverter : ColorConverterBase
{
    public PackedIndexedConverter() {}
    /// <summary>
    /// Fills cksa with the destination bytes that each possible source byte becomes. Table k
    /// occupies entries 256*k to 256*k+255 and holds the k-th output byte. Each source field is
    /// read from the top bits down, recoloured by one of three modes, and packed into the
    /// destination from its top bits down.
    /// </summary>
    protected override void BuildPaletteLookup()
    {
        if (this.bqpu == null)
        {
            throw new System.ArgumentNullException(ResourceStrings.uvc(-646716835));
        }
        if (this.bqpv == null)
        {
            throw new System.ArgumentNullException(ResourceStrings.uvc(-646716823));
        }
        int srcPaletteSize = (int)System.Math.Pow(2.0, (double)this.bqpr);
        int srcPixelsPerByte = 8 / this.bqpr;
        int srcMask = srcPaletteSize - 1;
        int destPaletteSize = (int)System.Math.Pow(2.0, (double)this.bqpk);
        int destMaxIndex = destPaletteSize - 1;
        int destPixelsPerByte = 8 / this.bqpk;
        // cksb is the number of destination bytes per source byte. A 1-bit source (8 pixels per
        // byte) into a 4-bit destination (2 per byte) gives 4, each holding 2 pixels. An 8-bit
        // source into a 4-bit destination divides to 0, so one output byte holding the single
        // source pixel is used instead.
        this.cksb = srcPixelsPerByte / destPixelsPerByte;
        int pixelsPerChunk = destPixelsPerByte;
        if (this.cksb == 0)
        {
            this.cksb = 1;
            pixelsPerChunk = srcPixelsPerByte;
        }
        // cksc is the number of source pixels per output byte, which WriteIndexedRowsPacked uses
        // to find the table a starting column falls in; in the 1-bit to 4-bit case it is 2.
        this.cksc = 8 / this.cksb;
        this.cksa = new byte[256 * this.cksb];
        // Matches each source palette colour to the nearest entry in bqpv, falling back to bqpy
        // when the matched index is too large for the destination field.
        if (this.bqpw == PaletteMode.WithMatte)
        {
            NearestColorMatcher colorComparer = new NearestColorMatcher(this.bqpv);
            int[] argb32Entries = ColorConverterBase.bqqf(this.bqpu, this.bqpr).Argb32Entries;
            for (int value = 0; value < 256; value++)
            {
                int srcShift = 8 - this.bqpr;
                // srcShift carries across chunks while destShift restarts for each output byte, so
                // chunk k packs source pixels from k*pixelsPerChunk onward.
                for (int consumed = 0, tableOffset = 0; consumed < srcPixelsPerByte; consumed += pixelsPerChunk, tableOffset += 256)
                {
                    byte packed = 0;
                    int destShift = 8 - this.bqpk;
                    for (int i = 0; i < pixelsPerChunk; i++)
                    {
                        int srcIndex = (value >> srcShift) & srcMask;
                        int colorIndex = colorComparer.GetNearestColorIndex(argb32Entries[srcIndex]);
                        if (colorIndex > destMaxIndex)
                        {
                            colorIndex = this.bqpy;
                        }
                        packed |= (byte)(colorIndex << destShift);
                        srcShift -= this.bqpr;
                        destShift -= this.bqpk;
                    }
                    this.cksa[value + tableOffset] = packed;
                }
            }
        }
        else if (this.bqpw == PaletteMode.WithMask)
        {
            for (int value = 0; value < 256; value++)
            {
                int srcShift = 8 - this.bqpr;
                for (int consumed = 0, tableOffset = 0; consumed < srcPixelsPerByte; consumed += pixelsPerChunk, tableOffset += 256)
                {
                    byte packed = 0;
                    int destShift = 8 - this.bqpk;
                    for (int i = 0; i < pixelsPerChunk; i++)
                    {
                        int srcIndex = (value >> srcShift) & srcMask;
                        int colorIndex = srcIndex;
                        if (srcIndex > destMaxIndex)
                        {
                            colorIndex = this.bqpy;
                        }
                        packed |= (byte)(colorIndex << destShift);
                        srcShift -= this.bqpr;
                        destShift -= this.bqpk;
                    }
                    this.cksa[value + tableOffset] = packed;
                }
            }
        }
        else
        {
            // Uses the index map from bqqg, whose entries are packed as given.
            byte[] indexMap = bqqg(this.bqpx, this.bqpq, this.bqpi, srcPaletteSize, destPaletteSize);
            for (int value = 0; value < 256; value++)
            {
                int srcShift = 8 - this.bqpr;
                for (int consumed = 0, tableOffset = 0; consumed < srcPixelsPerByte; consumed += pixelsPerChunk, tableOffset += 256)
                {
                    byte packed = 0;
                    int destShift = 8 - this.bqpk;
                    for (int i = 0; i < pixelsPerChunk; i++)
                    {
                        int srcIndex = (value >> srcShift) & srcMask;
                        int colorIndex = (int)indexMap[srcIndex];
                        packed |= (byte)(colorIndex << destShift);
                        srcShift -= this.bqpr;
                        destShift -= this.bqpk;
                    }
                    this.cksa[value + tableOffset] = packed;
                }
            }
        }
    }
    /// <summary>
    /// Treats startColumn as a bit offset in the source row and copies the table bytes for each
    /// source byte. Example: startColumn 0, width 10, 1-bit source and cksb 4 give 2 source bytes
    /// and destination bytes 0 to 4. The first source byte writes 4 bytes and the second writes
    /// only 1, trimmed by destByteCount.
    /// </summary>
    protected override void WriteIndexedRowsPacked(byte[] srcData, int srcOffset, int startColumn, int width, int height, byte[] destData, int destOffset, int destStride)
    {
        int bitCount = width * this.bqpr;
        int lastSrcByte = (startColumn + bitCount - 1) / 8;
        int firstSrcByte = startColumn / 8;
        int srcByteCount = lastSrcByte - firstSrcByte + 1;
        int firstDestByte = startColumn * this.cksb / 8;
        int lastDestByte = ((bitCount + startColumn) * this.cksb - 1) / 8;
        int destByteCount = lastDestByte - firstDestByte + 1;
        // startChunk picks which output byte of the first source byte the start column maps to;
        // for startColumn 0 it is 0.
        int startChunk = startColumn / this.cksc % this.cksb;
        for (int row = 0; row < height; row++)
        {
            int srcIndex = srcOffset + this.bqpo * row;
            int destRow = row * destStride + destOffset;
            int tableOffset = startChunk * 256;
            int written = 0;
            int chunk = startChunk;
            for (int i = 0; i < srcByteCount; i++)
            {
                byte value = srcData[srcIndex++];
                int count = System.Math.Min(this.cksb, this.cksb - chunk);
                count = System.Math.Min(count, destByteCount - written);
                for (int j = 0; j < count; j++)
                {
                    byte packed = this.cksa[tableOffset + value];
                    destData[destRow + written++] = packed;
                    tableOffset += 256;
                }
                // After the first source byte, every later one starts at table 0 and can emit all
                // cksb bytes.
                tableOffset = 0;
                chunk = 0;
            }
        }
    }
}
