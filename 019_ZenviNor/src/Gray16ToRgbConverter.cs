internal sealed class Gray16ToRgbConverter : FloatConverterBase
{
    /// <summary>
    /// Performs conversion.
    /// </summary>
    /// <param name="src">The source stream.</param>
    /// <param name="left">Left position in source stream.</param>
    /// <param name="scanLineSize">Size of the scan line.</param>
    /// <param name="width">Requested width.</param>
    /// <param name="height">Requested height.</param>
    /// <param name="dest">The destination.</param>
    /// <param name="destLeft">Left position in destination array.</param>
    /// <param name="destStride">Stride for one line at destination array.</param>
    protected override void ConvertPixels(byte[] src, int left, int scanLineSize, int width, int height, byte[] dest, int destLeft, int destStride)
    {
        int position;

        for (int y = 0,
                 srcPos = left + SourceStride * y,
                 destPos = y * destStride + destLeft
            ; y < height;
            y++,
                 srcPos = left + SourceStride * y,
                 destPos = y * destStride + destLeft)
        {
            position = destPos;
            
            for (int x = 0; x < width; x++)
            {
                byte v = src[srcPos];
                dest[position++] = v;
                dest[position++] = v;
                dest[position++] = v;
                // Steps over both bytes of the 16-bit sample.
                srcPos += 2;
            }
        }
    }
}
