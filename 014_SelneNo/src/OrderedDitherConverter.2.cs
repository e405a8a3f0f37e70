internal sealed partial class OrderedDitherConverter : CmykConverterBase
{
    protected override void ConvertRows(byte[] buffer, int bufferOffset, int bufferRowSize, int width, int height, byte[] image, int position, int imageRowSize)
    {
        // This is the bit shift for the first pixel of each row. For example, with PixelsPerByte
        // 8, BitsPerPixel 1 and a row of 10 pixels, (8 - 10 % 8 - 1) * 1 = 5, so the first pixel
        // lands in bit 5.
        var rowStart = (PixelsPerByte - bufferRowSize / SourcePixelSize % PixelsPerByte - 1) * BitsPerPixel;
        DitherRow(buffer, bufferOffset, bufferRowSize, width, height, image, position, imageRowSize, rowStart);
    }

    protected override void Initialize()
    {
        base.Initialize();

        // At 8 bits or fewer per pixel, pixels are palette indices, so a colour map is required.
        if (BitsPerPixel <= 8 && colorMap == null)
        {
            throw new System.ArgumentNullException(ResourceStrings.GetString(-1713830619));
        }

        colorPaletteQuantizer = new ColorIndexer(colorMap);

        // For example, 4 bits per pixel gives indices 0 to 15, and each new output byte after the
        // first starts at shift 4.
        int max = (int)System.Math.Pow(2, BitsPerPixel);
        colorPaletteLastIndex = max - 1;
        paletteFillOffset = 8 - BitsPerPixel;
    }

    protected void DitherRow(byte[] buffer, int bufferOffset, int bufferRowSize, int width, int height, byte[] image, int position, int imageRowSize, int rowStart)
    {
        int bufPos;
        byte b = 0;
        for (int y = 0; y < height; y++)
        {
            int offset = bufferOffset + SourceStride * y;
            int dstPos = position + y * imageRowSize;
            // Each row ends with a forced write of b, so b starts at zero on every row.
            bufPos = rowStart;
            int rangeLimitOffset = ColorTables.SampleRangeLimitOffset;
            byte[] table = ColorTables.Table;
            for (int x = 0; x < width; x++)
            {
                byte r = buffer[offset++];
                byte g = buffer[offset++];
                byte bb = buffer[offset++];

                // Builds an opaque ARGB value (alpha 0xFF) whose red, green and blue come from
                // range-limited table lookups.
                int col = (-16777216) |
                    (table[rangeLimitOffset + r + Cr_Rgb_r_offsetTable[bb]] << 16) |
                    (table[rangeLimitOffset + r + MathUtility.ShiftRight(Cb_Rgb_g_offsetTable[g] + Cr_Rgb_g_offsetTable[bb], 16)] << 8) |
                    table[rangeLimitOffset + r + Cb_Rgb_b_offsetTable[g]];

                int color = colorPaletteQuantizer.GetNearestColorIndex(col);
                if (color > colorPaletteLastIndex)
                {
                    color = white;
                }
                // Pixels are packed from the high bits down. With 4 bits, the first pixel is
                // shifted by 4 and the next by 0; the shift then goes negative, which flushes the
                // byte.
                byte pixbit = (byte)(color << bufPos);
                b = (byte)(b | pixbit);
                bufPos -= BitsPerPixel;

                if (bufPos < 0 || x + 1 == width)
                {
                    bufPos = paletteFillOffset;
                    image[dstPos++] = b;
                    b = 0;
                }
            }
        }
    }
}
