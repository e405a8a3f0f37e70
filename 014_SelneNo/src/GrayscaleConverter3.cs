/// <summary>
/// Converts packed RGB pixels to 16-bit big-endian grayscale samples, two output bytes per pixel,
/// ignoring bits above 24.
/// </summary>
internal sealed class GrayscaleConverter3 : IBlockDecoder
{
    public void DecodeBlock(int width, int[] pixels, int offset, int count, byte[] output, int outputOffset, int outputLength)
    {
        for (int i = 0; i < count; i++)
        {
            int pixel = pixels[offset++];
            int red = pixel >> 16 & 255;
            int green = pixel >> 8 & 255;
            int blue = pixel & 255;
            // Weighted luma times 257 stretches 0-255 toward 0-65535; white gives 254.9745 * 257 +
            // 0.5, truncated to 65528, because the weights sum to 0.9999.
            ByteOrderConverter.WriteInt16BigEndian(
                (short)(ushort)((0.2989 * red + 0.587 * green + 0.114 * blue) * 257d + 0.5),
                output,
                outputOffset);
            outputOffset += 2;
        }
    }
}
