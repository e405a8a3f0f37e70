/// <summary>Writes pixels as 15-bit RGB values.</summary>
internal sealed class Rgb555PixelWriter : PackedBitmapBase
{
    /// <summary>
    /// Each source int is read as red, green and blue in its low 24 bits. Each output row starts at
    /// BytesPerLine × row, so bytes after a row's pixels are not written.
    /// </summary>
    protected override void DecodeRows(byte[] output, int[] pixels, ZenviNor.Rectangle bounds, BitmapDecoderBase.ScanlineInfo scanline)
    {
        int height = bounds.Height;
        int width = bounds.Width;
        int source = 0;
        for (int row = 0; row < height; row++)
        {
            int target = scanline.BytesPerLine * row;
            for (int column = 0; column < width; column++)
            {
                int pixel = pixels[source++];
                double blue = pixel & 255;
                double green = pixel >> 8 & 255;
                double red = pixel >> 16 & 255;
                // 8.2258… is 255/31, so each 8-bit channel is rounded to 5 bits: 255 gives 31, and
                // 128 gives 15.56 + 0.5, which becomes 16. Blue fills bits 0–4, green 5–9 and red
                // 10–14, and the value is stored low byte first.
                int packed = 31 & (int)(blue / 8.225806451612904 + 0.5)
                    | (31 & (int)(green / 8.225806451612904 + 0.5)) << 5
                    | (31 & (int)(red / 8.225806451612904 + 0.5)) << 10;
                output[target++] = (byte)packed;
                output[target++] = (byte)((packed & 65280) >> 8);
            }
        }
    }
}
