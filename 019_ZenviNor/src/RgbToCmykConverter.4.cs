/// <summary>
/// Converts three-byte pixels into four-byte CMYK by inverting each channel, taking black as the
/// smallest of the three, and rescaling the rest by what remains, with every result clamped to 0 to
/// 255.
/// </summary>
internal sealed class RgbToCmykConverter : ColorConverterBase
{
    public RgbToCmykConverter() {}
    protected override void ConvertRowsToCmyk(byte[] srcData, int srcOffset, int startColumn, int width, int height, byte[] destData, int destOffset, int destStride)
    {
        bqpq.boal();
        for (int row = 0; row < height; row++)
        {
            int srcIndex = srcOffset + this.bqpo * row;
            int destIndex = row * destStride + destOffset;
            for (int column = 0; column < width; column++)
            {
                double cyan = 1.0 - (double)srcData[srcIndex++] / 255.0;
                double magenta = 1.0 - (double)srcData[srcIndex++] / 255.0;
                double yellow = 1.0 - (double)srcData[srcIndex++] / 255.0;
                double black = System.Math.Min(System.Math.Min(System.Math.Min(1.0, cyan), magenta), yellow);
                // Near-full black would divide by almost zero, so the colour channels are set to 0
                // instead. Example: (0, 0, 0) gives bytes 0, 0, 0, 255, and (255, 255, 255) gives
                // all zeros.
                bool isBlack = System.Math.Abs(black - 1.0) < 0.001;
                if (isBlack)
                {
                    yellow = (magenta = (cyan = 0.0));
                }
                else
                {
                    cyan = (cyan - black) / (1.0 - black);
                    magenta = (magenta - black) / (1.0 - black);
                    yellow = (yellow - black) / (1.0 - black);
                }
                // Clamping keeps the value inside 0 to 255, and the byte cast truncates any
                // fraction.
                destData[destIndex++] = (byte)System.Math.Max(0.0, System.Math.Min(255.0, 255.0 * cyan));
                destData[destIndex++] = (byte)System.Math.Max(0.0, System.Math.Min(255.0, 255.0 * magenta));
                destData[destIndex++] = (byte)System.Math.Max(0.0, System.Math.Min(255.0, 255.0 * yellow));
                destData[destIndex++] = (byte)System.Math.Max(0.0, System.Math.Min(255.0, 255.0 * black));
            }
        }
    }
}
