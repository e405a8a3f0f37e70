using System;

internal sealed class LuminanceConverter : PixelConverter4
{
    /// <summary>
    /// Converts three-byte pixels to luminance values, each written as a single-precision float.
    /// </summary>
    /// <param name="imageBits">Source pixel data, three bytes per pixel.</param>
    /// <param name="offset">Beginning of the bitmap.</param>
    /// <param name="reserved">Not used.</param>
    /// <param name="width">Number of pixels to convert in each row.</param>
    /// <param name="rows">Number of rows to convert in the bitmap.</param>
    /// <param name="output">The output buffer.</param>
    /// <param name="outputOffset">Offset within output bitmap.</param>
    /// <param name="outputWidth">Distance of a row to the next row.</param>
    protected override void ConvertToLuminance(byte[] imageBits, int offset, int reserved, int width, int rows, byte[] output, int outputOffset, int outputWidth)
    {
        for (int row = 0; row < rows; row++)
        {
            // Source rows are Pitch bytes apart, so any bytes past the converted pixels in a row
            // are skipped.
            int srcPixel = offset + (Pitch * row);
            // outputWidth is a byte distance. Each pixel writes four bytes, so it must be at least
            // 4 × width.
            int destPixel = (row * outputWidth) + outputOffset;
            int i = srcPixel;

            for (int col = 0; col < width; col++)
            {
                byte r = imageBits[i++];
                byte g = imageBits[i++];
                byte b = imageBits[i++];

                // The weights sum to 1, so results run from 0 to 255. Pure red 255 gives 54.213.
                byte[] greyBytes = BitConverter.GetBytes((0.2126f * r) + (0.7152f * g) + (0.0722f * b));  // https://en.wikipedia.org/wiki/Grayscale

                // BitConverter uses the machine's byte order for these four bytes.
                Buffer.BlockCopy(greyBytes, 0, output, destPixel, greyBytes.Length);

                destPixel += greyBytes.Length;
            }
        }
    }
}
