/// <summary>
/// Writes pixels as 16-bit big-endian grayscale samples.
/// </summary>
internal sealed class GrayscaleWriter : ColorPalette2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="GrayscaleWriter"/> class.
    /// </summary>
    public GrayscaleWriter()
    {
    }

    /// <summary>
    /// Converts the specified pixels to 16-bit grayscale samples.
    /// </summary>
    /// <param name="height">Not used.</param>
    /// <param name="buffer">The ARGB pixels to convert.</param>
    /// <param name="offset">The offset of the first pixel.</param>
    /// <param name="width">The number of pixels to convert.</param>
    /// <param name="raw">Buffer receiving the samples.</param>
    /// <param name="rawOff">Position in raw buffer to start writing.</param>
    /// <param name="len">Not used.</param>
    public void WriteGray16(int height, int[] buffer, int offset, int width, byte[] raw, int rawOff, int len)
    {
        // Each pixel becomes two bytes, so raw needs at least rawOff + 2 * width bytes from the
        // start position.
        for (int x = 0; x < width; x++)
        {
            int argb = buffer[offset++];
            int red = argb >> 16 & 0xff;
            int green = argb >> 8 & 0xff;
            int blue = argb & 0xff;
            // Luma weights are scaled by 257 to map 0..255 onto 0..65535, and 0.5 rounds to
            // nearest. For example, white gives 255.0 * 257 = 65535.15, which becomes 65535 after
            // adding 0.5 and truncating. Values above 32767 wrap to negative in the short cast,
            // but the bit pattern written is the same unsigned sample.
            BigEndianConverter.WriteBytesBigEndianInt16(
                (short)(ushort)(((0.2989 * red) + (0.587 * green) + (0.114 * blue)) * 257d + 0.5),
                raw,
                rawOff);
            rawOff += 2;
        }
    }
}
