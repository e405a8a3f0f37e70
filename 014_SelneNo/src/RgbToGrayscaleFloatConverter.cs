using System;

/// <summary>
/// Represents RGB conversion to 32-bit floating point grayscale pixels.
/// </summary>
internal sealed class RgbToGrayscaleFloatConverter : RowConverterBase
{
    /// <summary>
    /// Applies pixel processing.
    /// </summary>
    /// <param name="data">Pixel to convert</param>
    /// <param name="sourceOffset">Start source data byte offset.</param>
    /// <param name="startColumn">Position of byte to extract. Meaningful only with BitsPerPixel smaller than 8.</param>
    /// <param name="width">Length of data to process. Meaningful only with BitsPerPixel smaller than 8.</param>
    /// <param name="height">Count of lines to process.</param>
    /// <param name="dest">Destination processed pixel array.</param>
    /// <param name="destOffset">Start destination data byte offset.</param>
    /// <param name="destStride">Offset to the next horizontal line in destination.</param>
    protected override void ConvertRgbToGrayFloat(byte[] data, int sourceOffset, int startColumn, int width, int height, byte[] dest, int destOffset, int destStride)
    {
        for (int y = 0; y < height; y++)
        {
            int p = sourceOffset + ckbn * y;
            int x = y * destStride + destOffset;
            int i = p;
            for (int j = 0; j < width; j++)
            {
                // Three bytes are read per pixel in R, G, B order, and one 4-byte float is written
                // for each.
                byte r = data[i++];
                byte g = data[i++];
                byte b = data[i++];
                // These are luma weights that sum to 1, so the output stays within 0..255. White
                // gives 255.
                byte[] r2 = BitConverter.GetBytes((0.2126f * r) + (0.7152f * g) + (0.0722f * b));
                Buffer.BlockCopy(r2, 0, dest, x, r2.Length);
                x += r2.Length;
            }
        }
    }
}
