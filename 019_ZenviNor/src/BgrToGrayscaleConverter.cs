/// <inheritdoc />
internal sealed class BgrToGrayscaleConverter : PixelConverterBase
{
    /// <inheritdoc />
    protected override void ConvertPixelsInternal(byte[] pSrc, int offset, 
                                                  int srcMax, int width, int 
                                                      height, byte[] pDst, 
                                                  int destOffset, int destStride)
    {
        for (int loop = 0; loop < height; loop++)
        {
            // Each source row starts at offset plus stride times the row index, so a source row
            // may hold more bytes than width times three.
            int num = offset + (stride * loop);
            // Each output pixel is one byte, so destStride must be at least width for rows not to
            // overlap.
            int str = (loop 
                       * destStride) + destOffset;
            int l =
                num;
            for (int n = 0; 
                 n <
                 width;
                 n++) {
                // Source pixels are three bytes in blue, green, red order, so l advances by three
                // per pixel.
                var blue =
                    pSrc[l++];
                var green =
                    pSrc[l++];
                var red =
                    pSrc[l++];
                // The luma weights sum to 1.0, which keeps the result within 0..255, and the byte
                // cast truncates; for example, red 255 with green and blue 0 gives 54.213, stored
                // as 54.
                pDst[str++] =
                    (byte)((0.2126 * red) +
                           (0.7152 * green) +
                           (0.0722 * blue));
            }
        }
    }
}
