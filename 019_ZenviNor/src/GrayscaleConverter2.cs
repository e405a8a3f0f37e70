/// <summary>
/// Converts ARGB pixels to 16-bit big-endian grayscale samples.
/// </summary>
internal sealed class GrayscaleConverter2 : IPixelBlitter
{
    public void BlitPixels(int row, int[] pixels, int pixelIndex, int count, byte[] output, int outputIndex, int flags)
    {
        for (int i = 0; i < count; i++)
        {
            int pixel = pixels[pixelIndex++];
            int red = pixel >> 16 & 255;
            int green = pixel >> 8 & 255;
            int blue = pixel & 255;
            // The weights 0.2989, 0.587 and 0.114 give a gray level up to about 255. Multiplying
            // by 257 spreads it toward 0..65535 (255 × 257 = 65535), and adding 0.5 rounds before
            // the truncation to ushort.
            BigEndianConverter.WriteInt16BigEndian((short)(ushort)((0.2989 * red + 0.587 * green + 0.114 * blue) * 257d + 0.5), output, outputIndex);
            outputIndex += 2;
        }
    }
}
