internal sealed partial class PaletteBitPackConverter : PaletteConverterBase
{
    public PaletteBitPackConverter()
    {
    }

    /// <summary>
    /// Each 3-byte pixel is matched to its nearest ektn colour, and the index is packed into awya.
    /// Packing starts at startShift and moves down bdcw bits per pixel.
    /// </summary>
    protected override void ConvertRowsWithPalette(
      byte[] source,
      int sourceOffset,
      int startBit,
      int width,
      int height,
      byte[] destination,
      int destinationOffset,
      int destinationStride,
      int startShift)
    {
        for (int row = 0; row < height; ++row)
        {
            int rowStart = sourceOffset + this.bdda * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            int shift = startShift;
            int sourceIndex = rowStart;
            for (int column = 0; column < width; ++column)
            {
                byte red = source[sourceIndex++];
                byte green = source[sourceIndex++];
                byte blue = source[sourceIndex++];
                // The constant sets the alpha byte to 255, so each colour is matched as opaque.
                int argb = -16777216 | red << 16 | green << 8 | blue;
                int colorIndex = this.ektn.GetNearestColorIndex(argb);
                if (colorIndex > this.ektm)
                    colorIndex = this.bddk;
                byte bits = (byte) (colorIndex << shift);
                this.awya |= bits;
                shift -= this.bdcw;
                // A byte is written when the shift goes below zero or at a row's last pixel. With
                // bdcw 4, startShift 4, ekto 4 and width 3, pixels 0 and 1 fill one byte and pixel
                // 2 is written alone in the high half.
                if (shift < 0 || column + 1 == width)
                {
                    shift = this.ekto;
                    destination[destinationIndex++] = this.awya;
                    this.awya = (byte) 0;
                }
            }
        }
    }
}
