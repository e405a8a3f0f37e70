internal sealed partial class Rgb16PaletteConverter : PaletteConverterBase
{
    public Rgb16PaletteConverter()
    {
        // bavx selects 5-6-5 decoding. It stays false until InitializeConverter runs.
        this.bavx = false;
    }

    protected override void InitializeConverter()
    {
        base.InitializeConverter();
        // Set after the base initialization, when bddc equals ColorFormatKind.dewk().
        // ConvertRowsWithPalette reads it on every call.
        this.bavx = this.bddc == ColorFormatKind.dewk();
    }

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
        if (this.bavx)
            this.ConvertRgb565WithPalette(source, sourceOffset, startBit, width, height, destination, destinationOffset, destinationStride, startShift);
        else
            this.ConvertRgb555WithPalette(source, sourceOffset, startBit, width, height, destination, destinationOffset, destinationStride, startShift);
    }

    /// <summary>
    /// Decodes 5-5-5 pixels read little-endian ektq bytes apart. Each is matched to the nearest
    /// ektn colour, and the indices are packed into bytes.
    /// </summary>
    private void ConvertRgb555WithPalette(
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
            int processed = 0;
            for (int column = 0; column < width; ++column)
            {
                int byteOffset = column * this.ektq;
                int pixel = (int) source[rowStart + byteOffset] | (int) source[rowStart + byteOffset + 1] << 8;
                // Bits 10-14, 5-9 and 0-4 are scaled by 255/31 with rounding. Pixel 0x7FFF gives
                // 31 * 8.2258 + 0.5 = 255.5, so 255 for each channel.
                int red = (int) (8.2258064516129039 * (double) ((pixel & 31744) >> 10) + 0.5);
                int green = (int) (8.2258064516129039 * (double) ((pixel & 992) >> 5) + 0.5);
                int blue = (int) (8.2258064516129039 * (double) (pixel & 31) + 0.5);
                // Alpha is set to 255 before matching.
                int argb = -16777216 | red << 16 | green << 8 | blue;
                int colorIndex = this.ektn.GetNearestColorIndex(argb);
                if (colorIndex > this.ektm)
                    colorIndex = this.bddk;
                // shift is the bit position of the current index. With bdcw 1 and startShift 7,
                // eight pixels fill one byte from the top bit down before shift goes below zero.
                byte bits = (byte) (colorIndex << shift);
                this.bavw |= bits;
                shift -= this.bdcw;
                // processed always equals column, so each row's last pixel writes its partial byte
                // and no bits are carried into the next row.
                if (shift < 0 || processed + 1 == width)
                {
                    shift = this.ekto;
                    destination[destinationIndex++] = this.bavw;
                    this.bavw = (byte) 0;
                }
                ++processed;
            }
        }
    }

    /// <summary>
    /// Same flow for 5-6-5 pixels. Red comes from bits 11-15 and blue from bits 0-4, both scaled by
    /// 255/31; green comes from bits 5-10 scaled by 4.0476190476190474, which is 255/63.
    /// </summary>
    private void ConvertRgb565WithPalette(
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
            int processed = 0;
            for (int column = 0; column < width; ++column)
            {
                int byteOffset = column * this.ektq;
                int pixel = (int) source[rowStart + byteOffset] | (int) source[rowStart + byteOffset + 1] << 8;
                int red = (int) (8.2258064516129039 * (double) ((pixel & 63488) >> 11) + 0.5);
                // Green 32 gives 32 * 4.0476 + 0.5 = 130.02, so 130.
                int green = (int) (4.0476190476190474 * (double) ((pixel & 2016) >> 5) + 0.5);
                int blue = (int) (8.2258064516129039 * (double) (pixel & 31) + 0.5);
                int argb = -16777216 | red << 16 | green << 8 | blue;
                int colorIndex = this.ektn.GetNearestColorIndex(argb);
                if (colorIndex > this.ektm)
                    colorIndex = this.bddk;
                byte bits = (byte) (colorIndex << shift);
                this.bavw |= bits;
                shift -= this.bdcw;
                if (shift < 0 || processed + 1 == width)
                {
                    shift = this.ekto;
                    destination[destinationIndex++] = this.bavw;
                    this.bavw = (byte) 0;
                }
                ++processed;
            }
        }
    }
}
