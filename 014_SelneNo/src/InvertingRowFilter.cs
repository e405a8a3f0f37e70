/// <summary>
/// Inverts packed pixel bytes in place as each line is copied, then advances the row counter by the
/// number of samples handled.
/// </summary>
internal sealed class InvertingRowFilter : PackedPixelDecoder
{
    private readonly int bytesPerSample;

    public InvertingRowFilter(int width, int height, int bitsPerPixel, SelneNo.Rectangle desiredRectangle) 
        : base(width, height, bitsPerPixel, desiredRectangle)
    {
        // Integer division drops any remainder, so width 20 gives 2 bytes and widths below 8 give
        // 0, which inverts nothing.
        bytesPerSample = width/8;
    }

    protected override void CopyPixels(ref int row, byte[] buffer, int offset,
        int loadedBytesDuringLine, int samplesPerLine)
    {
        for (int column = 0; column < samplesPerLine; column++)
        {
            for (int i = 0; i < bytesPerSample; i++)
            {
                // Each byte becomes its complement, so 0 becomes 255 and 200 becomes 55.
                buffer[offset+i] = (byte) (255 - buffer[offset+i]);
            }

            offset += bytesPerSample;
        }

        row = row + samplesPerLine;
    }
}
