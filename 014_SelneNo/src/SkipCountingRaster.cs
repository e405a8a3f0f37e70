/*
 * Skips scanline segments without storing them: WriteSegment only advances position by length, so
 * position 10 with length 4 becomes 14.
 */
using SelneNo;

internal sealed class SkipCountingRaster : ScanlineBitReader
{
        public SkipCountingRaster(int width, int height, int bitsPerPixel, Rectangle bounds) : base(width, height, bitsPerPixel, bounds)
        {
        }

        protected override void WriteSegment(ref int position, byte[] buffer, int offset, int count, int length)
        {
                position = position + length;
        }
}
