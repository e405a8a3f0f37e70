/// <summary>
/// Packs several source bytes into one output byte using a packing table, keeping a partial byte
/// across calls.
/// </summary>
internal sealed class MonochromeBitPacker : BitPackerBase
{
    private byte currentByte;

    protected override void ConvertPixels(byte[] data, int offset, int bitOffset, int width, int scanLinesCount, byte[] unpackedData, int unpackedOffset, int rowStride)
    {
        int rowBits = width * sourceBitsPerPixel;
        // First and last source bytes covering the row's bits; a 10-pixel 1-bit row at offset 0
        // spans bytes 0..1.
        int lastByte = (bitOffset + rowBits - 1) / 8;
        int firstByte = bitOffset / 8;
        int bytesCount = lastByte - firstByte + 1;
        int pixelsPerByte = sourceBitsPerPixel / destinationBitsPerPixel;
        int bitsPerGroup = pixelsPerByte * 8;
        int shift = 8 / pixelsPerByte;
        // Slot within the output byte where packing starts, taken from the bit offset.
        int startPosition = bitOffset % bitsPerGroup / 8;
        int boundsLastByte = (bounds.Right * sourceBitsPerPixel - 1) / 8;
        // A row ending at the bounds' right edge, or not the last row, flushes a partial byte.
        bool isLastColumn = lastByte == boundsLastByte;

        for (int y = 0; y < scanLinesCount; ++y)
        {
            int position = offset + sourceStride * y;
            int destinationPosition = y * rowStride + unpackedOffset;
            int t = startPosition;
            for (int x = 0; x < bytesCount; ++x)
            {
                byte b = data[position++];
                // Each source byte's packed bits are shifted into its slot within the output byte.
                byte bits = (byte)(packTable[b] >> shift * t);
                currentByte |= bits;
                t++;
                if (t == pixelsPerByte)
                {
                    t = 0;
                    unpackedData[destinationPosition++] = currentByte;
                    currentByte = 0;
                }
            }

            // A pending partial byte at the image's right edge or before another row is written
            // without advancing; otherwise it carries into the next call.
            if ((isLastColumn || y < scanLinesCount - 1) && t > 0)
            {
                unpackedData[destinationPosition] = currentByte;
                currentByte = 0;
            }
        }
    }
}
