/*
 * Copies rectangular pixel areas row by row between a caller's buffer and a raster that each
 * writer owns. Int32RasterWriter keeps one int per pixel in a Width × Height array.
 * PackedRasterWriter keeps rows of packed bits, each row rounded up to whole bytes. In both
 * writers, LoadRows moves the area from the owned raster into the caller's buffer and StoreRows
 * moves it the other way, and djzq() supplies the owned raster's bounds. Indices are measured from
 * the top-left corner of each buffer's own bounds, so the area must lie inside both bounds.
 */
using System;
using ZenviNor;

internal sealed partial class PixelRowCopiers
{
    private sealed partial class Int32RasterWriter : PixelRowCopiers.scq
    {
        public Int32RasterWriter(ZenviNor.Rectangle bounds)
          : base(bounds)
        {
            // The array is row-major with rows bounds.Width long, and CopyRows relies on that
            // width as the stride.
            int[] pixels = new int[bounds.Width * bounds.Height];
            this.djzl = pixels;
        }

        protected override void LoadRows(ZenviNor.Rectangle bounds, int[] pixels, ZenviNor.Rectangle area) => CopyRows(this.djzl, this.djzq(), pixels, bounds, area);

        protected override void StoreRows(ZenviNor.Rectangle bounds, int[] pixels, ZenviNor.Rectangle area) => CopyRows(pixels, bounds, this.djzl, this.djzq(), area);

        private static void CopyRows(int[] source, ZenviNor.Rectangle sourceBounds, int[] destination, ZenviNor.Rectangle destinationBounds, ZenviNor.Rectangle area)
        {
            // Each index is measured from its buffer's own top-left corner. For example, bounds at
            // (10, 5) with width 100 and an area at (12, 7) give (7 - 5) * 100 + (12 - 10) = 202.
            int sourceIndex = (area.Top - sourceBounds.Top) * sourceBounds.Width + (area.Left - sourceBounds.Left);
            int destinationIndex = (area.Top - destinationBounds.Top) * destinationBounds.Width + (area.Left - destinationBounds.Left);
            int sourceStride = sourceBounds.Width;
            int destinationStride = destinationBounds.Width;
            int width = area.Width;
            // An empty or inverted width returns early. A zero or negative height needs no check
            // because the loop below then runs no times.
            if (width <= 0)
                return;
            for (int top = area.Top; top < area.Bottom; ++top)
            {
                Array.Copy((Array)source, sourceIndex, (Array)destination, destinationIndex, width);
                sourceIndex += sourceStride;
                destinationIndex += destinationStride;
            }
        }
    }

    private sealed partial class PackedRasterWriter : PixelRowCopiers.scq
    {
        public PackedRasterWriter(ZenviNor.Rectangle bounds, PixelDataFormat format)
          : base(bounds)
        {
            this.djzz = format;
            // Rounds a row's bit length up to whole bytes. For example, 1 bit per pixel and width
            // 10 give (10 + 7) / 8 = 2 bytes.
            int stride = (format.BitsPerPixel * bounds.Width + 7) / 8;
            this.dkaa = stride;
            this.djzy = new byte[bounds.Height * stride];
        }

        public PixelDataFormat GetPixelFormat()
        {
            PixelDataFormat format = this.djzz;
            return format;
        }

        /// <summary>
        /// CopyBits takes the destination first, so this call writes the caller's data, using its
        /// LineSize stride, from the owned buffer.
        /// </summary>
        protected override void LoadRows(byte[] data, ZenviNor.Rectangle dataBounds, RawDataSettings settings, ZenviNor.Rectangle area) => CopyBits(data, settings.LineSize, dataBounds, this.djzy, this.dkaa, this.djzq(), area, this.djzz);

        protected override void StoreRows(byte[] data, int dataStride, ZenviNor.Rectangle dataBounds, ZenviNor.Rectangle area) => CopyBits(this.djzy, this.dkaa, this.djzq(), data, dataStride, dataBounds, area, this.djzz);

        /// <summary>
        /// Copies the area's bits row by row through an accumulator whose pending bits sit from bit
        /// 31 downward, and flushes whole bytes off the top. A partial first byte and a partial
        /// last byte are merged with bits the destination already holds, so bits outside the area
        /// keep their values. Source and destination use the same in-byte bit offset, taken from
        /// area.Left.
        /// </summary>
        private static void CopyBits(
          byte[] destination,
          int destinationStride,
          ZenviNor.Rectangle destinationBounds,
          byte[] source,
          int sourceStride,
          ZenviNor.Rectangle sourceBounds,
          ZenviNor.Rectangle area,
          PixelDataFormat format)
        {
            int bitsPerPixel = format.BitsPerPixel;
            // startBit uses the absolute area.Left, while the byte offsets below use positions
            // relative to each buffer's bounds.
            int startBit = area.Left * bitsPerPixel;
            int bitWidth = area.Width * bitsPerPixel;
            int destinationOffset = (area.Left - destinationBounds.Left) * bitsPerPixel / 8;
            int destinationRowIndex = (area.Top - destinationBounds.Top) * destinationStride + destinationOffset;
            int sourceOffset = (area.Left - sourceBounds.Left) * bitsPerPixel / 8;
            int sourceRowIndex = (area.Top - sourceBounds.Top) * sourceStride + sourceOffset;
            int top = area.Top;
            while (top < area.Bottom)
            {
                int sourceIndex = sourceRowIndex;
                int destinationIndex = destinationRowIndex;
                int bitCount = 0;
                long bits = 0;
                int bitOffset = startBit % 8;
                int bitsLeft = bitWidth;
                // When the area starts mid-byte, the first output byte keeps the destination's top
                // bitOffset bits and takes its remaining low bits from the source. For example,
                // bitOffset 3 gives keptBits 5, so highMask keeps 0xE0 of the destination byte and
                // lowMask takes 0x1F of the source byte.
                if (bitOffset != 0)
                {
                    byte existing = destination[destinationIndex];
                    int keptBits = 8 - bitOffset;
                    int highMask = ~((1 << keptBits) - 1);
                    long merged = (long)((int)existing & highMask);
                    int lowMask = ~highMask;
                    bits = ((long)((uint)source[sourceIndex] & (uint)lowMask) | merged) << 24;
                    ++sourceIndex;
                    bitCount = 8;
                    bitsLeft -= 8 - bitOffset;
                    // If the area also ends inside this byte, bitCount shrinks to just the valid
                    // bits, and the tail step then restores the rest from the destination.
                    if (bitsLeft < 0)
                        bitCount += bitsLeft;
                }
                while (bitsLeft > 0)
                {
                    // Each source byte lands just below the pending bits. Flushing whenever
                    // bitCount passes 24 keeps the shift 24 - bitCount at zero or above.
                    bits |= (long)((uint)source[sourceIndex] << 24 - bitCount);
                    ++sourceIndex;
                    bitsLeft -= 8;
                    bitCount += 8;
                    // On the last source byte, the overshoot trims bitCount so only bits inside
                    // the area stay pending.
                    if (bitsLeft < 0)
                        bitCount += bitsLeft;
                    if (bitCount > 24 || bitsLeft <= 0)
                    {
                        for (; bitCount >= 8; bitCount -= 8)
                        {
                            destination[destinationIndex++] = (byte)(bits >> 24);
                            bits <<= 8;
                        }
                    }
                }
                // Writes the final partial byte, taking its top bitCount bits from the accumulator
                // and keeping its low bits from the destination. For example, bitCount 3 gives a
                // mask of 0x1F kept from the destination.
                if (bitCount > 0)
                {
                    int mask = (1 << 8 - bitCount) - 1;
                    byte kept = (byte)((int)destination[destinationIndex] & mask);
                    int highMask = ~mask;
                    long written = bits >> 24 & (long)highMask;
                    long combined = written | (long)kept;
                    destination[destinationIndex] = (byte)combined;
                }
                destinationRowIndex += destinationStride;
                sourceRowIndex += sourceStride;
                ++top;
            }
        }
    }
}
