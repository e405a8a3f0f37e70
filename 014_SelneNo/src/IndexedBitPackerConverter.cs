/// <summary>
/// Maps three-byte source pixels to palette indices with ColorPalette.GetNearestColorIndex and
/// packs several indices into each output byte, filling from the high shift downwards, with the
/// cdry field accumulating the byte in progress.
/// </summary>
internal sealed class IndexedBitPackerConverter : DitherConverterBase
{
    protected override void ConvertPixelRows(byte[] bytes, int xStart, int pixelsInBlock, int width, int blockHeight, byte[] values, int offset, int stride, int startShift)
    {
        for (int indexY = 0; indexY < blockHeight; indexY++)
        {
            int indexX, indexBytes, indexValue, indexBytesEnd, index, shift;
            indexValue = indexY * stride + offset;
            // Each row starts at startShift, and every later byte in the row restarts at buuz.
            shift = startShift;
            indexBytesEnd = xStart + this.bjjh * indexY;
            for (indexX = 0; indexX < width; indexX++)
            {
                indexBytes = indexBytesEnd;
                byte r = bytes[indexBytes++];
                byte g = bytes[indexBytes++];
                byte b = bytes[indexBytes++];
                int color = unchecked((int) ((((uint) 0xFF) << 24) | (((uint) b) << 16) | (((uint) g) << 8) | r));
                index = ColorPalette.GetNearestColorIndex(color);
                if (index > this.buux)
                    index = this.bjjr;
                // The byte cast drops any bits shifted past bit 7.
                byte shiftedIndex = (byte)(index << shift);
                this.cdry |= shiftedIndex;
                shift -= this.bjjd;
                // A byte is also written at row end, so rows never share an output byte. With bjjd
                // 1 and startShift and buuz both 7, a 10-pixel row writes two bytes, and the
                // second uses only its top two bits.
                bool isValueComplete = shift < 0 || indexX + 1 == width;
                if (isValueComplete)
                {
                    shift = this.buuz;
                    values[indexValue++] = this.cdry;
                    this.cdry = 0;
                }
                indexBytesEnd += this.buvb;
            }
        }
    }
}
