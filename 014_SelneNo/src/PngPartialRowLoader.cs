/*
 * Repacks one-byte-per-pixel source rows into rows of the header's bit depth and hands each row to
 * the raw data processor. PackRows scales each sample and packs it with WriteBits into one shared
 * BitWriter. It then flushes, resets and yields that same buffer for every row. Process consumes
 * each yielded row at once as a one-pixel-high rectangle, before the next row overwrites the
 * buffer.
 */
using System.Collections.Generic;

internal sealed class PngPartialRowLoader : SelneNo.IPartialRawDataLoader
{
    readonly double maxSampleValue;
    private readonly RawDataProcessor rawDataProcessor;
    private readonly PngImageHeader header;
    private readonly BitWriter bitWriter;
    private readonly int maxInputValue = 255;

    public PngPartialRowLoader(PngImageHeader header, RawDataProcessor palette)
    {
        this.header = header;
        this.rawDataProcessor = palette;
        // Largest sample the target depth can hold, e.g. bit depth 4 gives 15.
        this.maxSampleValue = (1 << header.BitDepth) - 1;

        // Indexed images scale against the last palette index rather than 255.
        if (this.header.ColorType == SelneNo.FileFormats.Png.PngColorType.IndexedColor)
            this.maxInputValue = this.header.Palette.EntriesCount - 1;
        else
            this.maxInputValue = 255;

        this.bitWriter = new BitWriter(ImageMath.blpl(header.Width * header.BitDepth));
    }

    public void Process(SelneNo.Rectangle destRect, byte[] sourceArray, SelneNo.Point destPosition, SelneNo.Point sourcePosition)
    {
        byte[] srcBytes = null;
        int y = destRect.Y;
        // Each iteration gets the same reused array, so it must be processed before the enumerator
        // advances.
        foreach (byte[] packedBytes in PackRows(destRect, sourceArray))
        {
            srcBytes = packedBytes;
            var rect = new SelneNo.Rectangle(destRect.X, y++, destRect.Width, 1);
            this.rawDataProcessor.Process(rect, srcBytes, rect.Location, rect.Size);
        }
    }

    public void Process(SelneNo.Rectangle destRect, byte[] sourceArray, SelneNo.Point destPosition, SelneNo.Point sourcePosition, SelneNo.LoadOptions loadOptions)
    {
        this.Process(destRect, sourceArray, destPosition, sourcePosition);
    }

    private IEnumerable<byte[]> PackRows(SelneNo.Rectangle destRect, byte[] sourceArray)
    {
        for (int row = 0; row < destRect.Height; row++)
        {
            int from = row * destRect.Width;
            for (int col = 0; col < destRect.Width; col++)
            {
                // Source is indexed row * Width + col, so it holds exactly one byte per
                // destination pixel with no row padding.
                int value = ScaleSample(sourceArray[from + col]);
                WriteBits(value, header.BitDepth, bitWriter);
            }

            FlushBits(bitWriter);
            bitWriter.Reset();
            yield return bitWriter.GetBuffer();
        }
    }

    private int ScaleSample(int v)
    {
        // Rounds to the nearest value, e.g. v=128, max 15, input max 255: 128*15/255 = 7.53, plus
        // 0.5 truncates to 8.
        var value = (int)(v * maxSampleValue / maxInputValue + 0.5);
        return value;
    }

    static void WriteBits(int value, int bitCount, BitWriter target)
    {
        if (bitCount == 0)
            throw new System.ArgumentOutOfRangeException(ResourceStrings.abpd(-1713481521));

        // Masking keeps stray high bits from corrupting pending bits.
        value &= (1 << bitCount) - 1;
        int numbits = target.GetBitCount() + bitCount;
        // Pending bits sit left-aligned from bit 23, so the new bits land directly after them.
        value <<= 24 - numbits;
        value |= target.GetAccumulator();
        while (numbits >= 8)
        {
            // Bits 23..16 hold the oldest complete byte; shifting by 8 brings the next one up.
            int b = (value >> 16) & 255;
            target.AppendByte((byte)b);
            value <<= 8;
            numbits -= 8;
        }

        target.SetAccumulator(value);
        target.SetBitCount(numbits);
    }

    static void FlushBits(BitWriter target)
    {
        // Seven zero bits complete any partial byte; leftover bits under eight are discarded by
        // the following Reset.
        WriteBits(0, 7, target);
    }

    private sealed class BitWriter
    {
        private int position;
        private readonly byte[] buffer;
        private int accumulator;
        private int bitCount;

        public BitWriter(int rowSize)
        {
            this.buffer = new byte[rowSize];
        }

        public byte[] GetBuffer()
        {
            return this.buffer;
        }

        public int GetAccumulator()
        {
            return this.accumulator;
        }

        public void SetAccumulator(int c)
        {
            this.accumulator = c;
        }

        public int GetBitCount()
        {
            return this.bitCount;
        }

        public void SetBitCount(int count)
        {
            this.bitCount = count;
        }

        public void AppendByte(byte v)
        {
            this.GetBuffer()[this.position++] = v;
        }

        /// <summary>
        /// The buffer contents are not cleared; each row simply overwrites from position zero.
        /// </summary>
        public void Reset()
        {
            this.SetAccumulator(0);
            this.SetBitCount(0);
            position = 0;
        }
    }
}
