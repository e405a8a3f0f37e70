internal sealed class ChannelExtractor : PixelConverter
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ChannelExtractor" /> class.
    /// </summary>
    public ChannelExtractor()
    {
    }
    /// <summary>
    /// Copies the first byte of each 3-byte source pixel into the destination array.
    /// </summary>
    /// <param name="source">Source bytes array.</param>
    /// <param name="sourceIndex">Start index in source bytes array.</param>
    /// <param name="sourceStride">Number of bytes from start of one line to start of another in source array.</param>
    /// <param name="width">Width of region to convert in pixels.</param>
    /// <param name="height">Height of region to convert in pixels.</param>
    /// <param name="dest">Destination array.</param>
    /// <param name="destIndex">Start index in destination bytes array.</param>
    /// <param name="destStride">Number of bytes from start of one line to start of another in destination array.</param>
    protected override void ExtractChannel(byte[] source, int sourceIndex, int sourceStride, int width, int height, byte[] dest, int destIndex, int destStride)
    {
        // Source pixels take 3 bytes and destination pixels 1 byte, so sourceStride must be at
        // least 3 * width and destStride at least width. Arrays too short for the last row throw
        // IndexOutOfRangeException.
        for(int y = 0; y < height; y++)
        {
            int sourcLnStartIndex = sourceIndex + sourceStride * y;
            int destLnStartIndex = destIndex + destStride * y;
            for(int x = 0; x < width; x++)
            {
                byte blue = source[sourcLnStartIndex++];
                byte green = source[sourcLnStartIndex++];
                byte red = source[sourcLnStartIndex++];
                // Only the first byte of each triple is kept. For width 4, a row reads 12 source
                // bytes and writes 4.
                dest[destLnStartIndex++] = blue;
            }
        }
    }
}
