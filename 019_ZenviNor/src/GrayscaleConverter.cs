/// <summary>
/// Converts ARGB pixels to grayscale bytes.
/// </summary>
internal sealed class GrayscaleConverter : IPixelBlitter
{
    /// <summary>
    /// Converts ARGB pixels to grayscale bytes.
    /// </summary>
    /// <param name="length">The length.</param>
    /// <param name="argb">Source ARGB pixels</param>
    /// <param name="startIndex">Index of the first source pixel</param>
    /// <param name="jHigh">Number of pixels to convert</param>
    /// <param name="buffer">Destination buffer</param>
    /// <param name="bufferOffset">The buffer offset.</param>
    /// <param name="pointDataBits">The point data bits.</param>
    public void BlitPixels(int length, int[] argb, int startIndex, int jHigh, byte[] buffer, int bufferOffset, int pointDataBits)
    {
        // Reads jHigh pixels from argb starting at startIndex and writes one byte each; the length
        // and pointDataBits arguments are not used here.
        for (var i = 0; i < jHigh; i++)
        {
            int index = startIndex + i;
            int pixel = argb[index];
            var red = (pixel >> 16) & 0xff;
            int green = (pixel >> 8) & 0xff;
            var blue = (pixel >> 0) & 0xff;
            // Weighted sum of the channels, with 0.5 added so the byte cast rounds instead of
            // truncating; for example, pure white gives 255.0 + 0.5, which casts to 255.
            var grayPixel = (byte)(0.2989 * red + 0.587 * green + 0.114 * blue + 0.5);
            buffer[bufferOffset++] = grayPixel;
        }
    }
}
