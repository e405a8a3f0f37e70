internal sealed partial class IndexedPackedRowConverter : IndexedRowConverterBase
{
    public IndexedPackedRowConverter()
    {
    }

    /// <summary>
    /// Reads pixels as three bytes (red, green, blue), maps each to a palette index, and packs the
    /// indices into bytes from the high bits down. shift starts at maximumBitWrite on each row and
    /// drops by ctps per pixel. A byte is written when shift falls below zero or the row ends, so
    /// each row starts a fresh output byte.
    /// </summary>
    protected override void ConvertRows(
      byte[] sourceArray,
      int sourceIndex,
      int sourceWidth,
      int rectWidth,
      int rectHeight,
      byte[] resultingArray,
      int resultingArrayIndex,
      int resultingWidth,
      int maximumBitWrite)
    {
        for (int row = 0; row < rectHeight; ++row)
        {
            int sourceRowStart = sourceIndex + this.ctpw * row;
            int resultIndex = row * resultingWidth + resultingArrayIndex;
            int shift = maximumBitWrite;
            int sourceOffset = sourceRowStart;
            for (int column = 0; column < rectWidth; ++column)
            {
                byte red = sourceArray[sourceOffset++];
                byte green = sourceArray[sourceOffset++];
                byte blue = sourceArray[sourceOffset++];
                // -16777216 is 0xFF000000, which sets alpha to full.
                int argb = -16777216 | (int)red << 16 | (int)green << 8 | (int)blue;
                int nearestColorIndex = this.IndexedPalette.GetNearestColorIndex(argb);
                // Any index above aqvx is replaced by ctqg.
                if (nearestColorIndex > this.aqvx)
                    nearestColorIndex = this.ctqg;
                byte packedBits = (byte)(nearestColorIndex << shift);
                this.dlhx |= packedBits;
                shift -= this.ctps;
                // For example, with ctps 4 and a starting shift of 4, the first index fills bits
                // 4–7 and the second bits 0–3, then shift -4 writes the byte.
                if (shift < 0 || column + 1 == rectWidth)
                {
                    shift = this.aqvz;
                    resultingArray[resultIndex++] = this.dlhx;
                    this.dlhx = (byte)0;
                }
            }
        }
    }
}
