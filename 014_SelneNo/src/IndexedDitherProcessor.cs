internal partial class IndexedDitherProcessor : PixelConverter2
{
    public IndexedDitherProcessor()
    {
    }

    /// <summary>
    /// Builds lookupTable before any conversion; ConvertRows here and in IndexedBitPacker read it.
    /// Both palettes must be set, or ArgumentNullException is thrown.
    /// </summary>
    protected override void OnInitialized()
    {
        if (this.sourcePalette == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522897631));
        }

        if (this.destinationPalette == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522897611));
        }

        // Example for a 4-bit source and 8-bit output: 16 levels, 2 pixels per source byte, mask
        // 15, and 1 pixel per output byte. Each source byte therefore yields 2 output bytes, and
        // the table has 512 entries.
        int sourceLevels = (int)System.Math.Pow(2d, this.targetBitsPerPixel);
        int sourcePixelsPerByte = 8 / this.targetBitsPerPixel;
        int sourceMask = sourceLevels - 1;

        int outputLevels = (int)System.Math.Pow(2d, this.outputBitsPerPixel);
        int maxOutputIndex = outputLevels - 1;
        int outputPixelsPerByte = 8 / this.outputBitsPerPixel;

        // When output pixels are narrower than source pixels (such as 8-bit to 4-bit), the integer
        // division gives 0. It is forced to 1, and each table byte then holds one source pixel's
        // index in the high bits of the output byte.
        this.outputBytesPerSourceByte = sourcePixelsPerByte / outputPixelsPerByte;
        int pixelsPerOutputByte = outputPixelsPerByte;
        if (this.outputBytesPerSourceByte == 0)
        {
            this.outputBytesPerSourceByte = 1;
            pixelsPerOutputByte = sourcePixelsPerByte;
        }

        // The number of source bits one output byte represents, used to turn a bit offset into a
        // starting block; 4-bit to 8-bit gives 4.
        this.sourceBitsPerOutputByte = 8 / this.outputBytesPerSourceByte;
        // Holds one 256-entry block per output byte: block k holds the k-th output byte for every
        // possible source byte value.
        this.lookupTable = new byte[256 * this.outputBytesPerSourceByte];

        if (this.ditheringMethod == SelneNo.DitheringMethods.PaletteConversion)
        {
            // Each source palette entry is mapped to its nearest destination color. An index
            // beyond the output range is replaced by quality.
            CachedColorPalette nearestPalette = new CachedColorPalette(this.destinationPalette);
            int[] sourceArgb = PixelConverter2.ExpandPalette(this.sourcePalette, this.targetBitsPerPixel).Argb32Entries;
            this.FillLookupTable(sourcePixelsPerByte, sourceMask, pixelsPerOutputByte, sourceIndex =>
            {
                int index = nearestPalette.GetNearestColorIndex(sourceArgb[sourceIndex]);
                return index > maxOutputIndex ? this.quality : index;
            });
            return;
        }

        // With the zero method the source index is kept as is. It falls back to quality when it
        // exceeds maxOutputIndex, for example index 20 with a 4-bit output whose maximum is 15.
        if (this.ditheringMethod == default(SelneNo.DitheringMethods))
        {
            this.FillLookupTable(sourcePixelsPerByte, sourceMask, pixelsPerOutputByte, sourceIndex =>
                sourceIndex > maxOutputIndex ? this.quality : sourceIndex);
            return;
        }

        // Any other method takes its mapping from ConvertIndexed, indexed by the source pixel
        // index.
        byte[] indexMap = ConvertIndexed(this.indexedConverter, this.targetFormat, this.sourceFormat, sourceLevels, outputLevels);
        this.FillLookupTable(sourcePixelsPerByte, sourceMask, pixelsPerOutputByte, sourceIndex => indexMap[sourceIndex]);
    }

    /// <summary>
    /// Converts whole source bytes through the table. byteCount is the number of source bytes the
    /// slice spans, outputCount is the number of output bytes it produces, and startPart is the
    /// block to begin with when the slice starts inside a byte.
    /// </summary>
    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int sourceBits = width * this.targetBitsPerPixel;
        int lastByte = (sourceBitOffset + sourceBits - 1) / 8;
        int firstByte = sourceBitOffset / 8;
        int byteCount = lastByte - firstByte + 1;
        int firstOutputByte = sourceBitOffset * this.outputBytesPerSourceByte / 8;
        int outputCount = ((sourceBits + sourceBitOffset) * this.outputBytesPerSourceByte - 1) / 8 - firstOutputByte + 1;
        // Example, 4-bit to 8-bit with sourceBitOffset 4 and width 3: byteCount 2, firstOutputByte
        // 1, outputCount 3, startPart 1. The first source byte writes only block 1 (its low
        // pixel), and the second writes blocks 0 and 1.
        int startPart = sourceBitOffset / this.sourceBitsPerOutputByte % this.outputBytesPerSourceByte;

        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + this.sourceStride * row;
            int rowStart = row * destinationStride + destinationOffset;
            int tableOffset = startPart * 256;
            int written = 0;
            int part = startPart;

            for (int i = 0; i < byteCount; i++)
            {
                byte value = source[sourceIndex++];
                // For the first byte only the blocks from part onward are written. The running
                // total is capped at outputCount so that pixels past width are not emitted.
                int count = System.Math.Min(this.outputBytesPerSourceByte, this.outputBytesPerSourceByte - part);
                count = System.Math.Min(count, outputCount - written);
                for (int k = 0; k < count; k++)
                {
                    destination[rowStart + written++] = this.lookupTable[tableOffset + value];
                    tableOffset += 256;
                }

                // Every byte after the first starts again at block 0.
                tableOffset = 0;
                part = 0;
            }
        }
    }

    /// <summary>
    /// For every possible source byte, splits the byte into pixels from the most significant bits
    /// down and maps each pixel through mapIndex. It then packs pixelsPerOutputByte results per
    /// output byte, also from the high bits, into consecutive 256-entry blocks.
    /// </summary>
    private void FillLookupTable(int sourcePixelsPerByte, int sourceMask, int pixelsPerOutputByte, System.Func<int, int> mapIndex)
    {
        // there are 256 possible source bytes
        for (int value = 0; value < 256; value++)
        {
            int sourceShift = 8 - this.targetBitsPerPixel;
            int processed = 0;
            int tableOffset = 0;

            while (processed < sourcePixelsPerByte)
            {
                byte packed = 0;
                int outputShift = 8 - this.outputBitsPerPixel;
                for (int i = 0; i < pixelsPerOutputByte; i++)
                {
                    // Example, 4-bit to 8-bit with source byte 0x3A: entry 0x3A of block 0 gets
                    // mapIndex(3), and entry 0x3A of block 1 gets mapIndex(10).
                    int index = mapIndex((value >> sourceShift) & sourceMask);
                    packed |= (byte)(index << outputShift);
                    sourceShift -= this.targetBitsPerPixel;
                    outputShift -= this.outputBitsPerPixel;
                }

                this.lookupTable[value + tableOffset] = packed;
                processed += pixelsPerOutputByte;
                tableOffset += 256;
            }
        }
    }
}
