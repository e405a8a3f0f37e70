/*
 * Turns packed 32-bit pixels into one grey byte each, weighting red (bits 16 to 23), green (8 to
 * 15) and blue (0 to 7) by 0.21, 0.71 and 0.07. The top byte is ignored.
 */
using Aspose.PSD;

internal sealed class GrayscaleConverter7 : ConvertingPixelLoader
{
    public GrayscaleConverter7(IPartialRawDataLoader loader) : base(loader)
    {
    }

    protected override unsafe byte[] ConvertPixels(int[] pixels)
    {
        int* source;
        byte* target;
        int length = pixels.Length;
        byte[] result = new byte[length];
        fixed (int* pixelStart = pixels)
        {
            source = pixelStart;
            int* pixelEnd = pixelStart + length;
            fixed (byte* resultStart = result)
            {
                target = resultStart;
                // The cast truncates and the weights add up to 0.99, so white (255, 255, 255)
                // gives 252.45, stored as 252.
                while (source < pixelEnd)
                {
                    *target = (byte)(0.21 * (*source >> 16 & 255) + 0.71 * (*source >> 8 & 255) + 0.07 * (*source & 255));
                    target++;
                    source++;
                }
            }
        }
        return result;
    }
}
