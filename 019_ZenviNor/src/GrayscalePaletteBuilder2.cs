/// <summary>
/// Builds a lookup table that maps each packed byte to grayscale colors from the palette.
/// </summary>
internal sealed class GrayscalePaletteBuilder2 : IndexedBitmapDecoder
{
    /// <summary>
    /// The result holds 256 entries, one for each possible source byte. Entry i holds, for every
    /// pixel packed in that byte, 3 identical gray bytes taken from that pixel's palette color.
    /// </summary>
    protected override byte[][] BuildPalette(int[] palette)
    {
        int j;

        // Create structure
        byte[][] colors = new byte[256][];

        for (int i = 0; i < 256; i++)
        {
            colors[i] = new byte[BytesPerRow * PixelsInByte];

            j = 0;

            for (int p = 0; p < PixelsInByte; p++)
            {
                // Get destination pixel index
                int pxl = (i >> (8 - ((p + 1) * DestBitsPerPixel)) & PixelMask);
                
                // Get output pixel
                int dstColor = palette[pxl];

                // Get color channels
                byte r = (byte)(dstColor >> 16);
                byte g = (byte)(dstColor >> 8);
                byte b = (byte)(dstColor & 0xFF);

                // Extract monochrome part
                byte x = (byte)(0.2126 * r + 0.7152 * g + 0.0722 * b);

                // Set output color
                colors[i][j++] = x;
                colors[i][j++] = x;
                colors[i][j++] = x;
            }
        }

        return colors;
    }
}
