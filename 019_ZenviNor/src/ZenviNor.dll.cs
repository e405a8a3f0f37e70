/// <summary>
/// Converts four-byte CMYK pixels into three-byte pixels, written blue, green, then red. Source
/// rows advance by the inherited SourceStride, and destination rows by the given destinationStride.
/// </summary>
internal sealed class CmykToRgbConverter : PixelConverter
{
    public CmykToRgbConverter()
    {
    }

    protected override void ConvertPixels(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int sourceRowStart = sourceOffset;
        for (int row = 0; row < height; row++)
        {
            // Each destination row starts at its own stride offset, so padding in the output never
            // shifts the source position.
            int destinationIndex = row * destinationStride + destinationOffset;
            int sourceIndex = sourceRowStart;
            for (int column = 0; column < width; column++)
            {
                // Each source byte is inverted, so 255 means no ink. All four bytes at 255 give
                // white, and a fourth byte of 0 gives black.
                double cyan = 1.0 - (double)(int)source[sourceIndex++] / 255.0;
                double magenta = 1.0 - (double)(int)source[sourceIndex++] / 255.0;
                double yellow = 1.0 - (double)(int)source[sourceIndex++] / 255.0;
                double black = 1.0 - (double)(int)source[sourceIndex++] / 255.0;
                // The order yellow, magenta, cyan writes blue first. The last byte is
                // 255·(1−C)(1−K), and the clamp keeps each result within byte range.
                destination[destinationIndex++] = (byte)System.Math.Max(0.0, System.Math.Min(255.0, 255.0 * (1.0 - yellow) * (1.0 - black)));
                destination[destinationIndex++] = (byte)System.Math.Max(0.0, System.Math.Min(255.0, 255.0 * (1.0 - magenta) * (1.0 - black)));
                destination[destinationIndex++] = (byte)System.Math.Max(0.0, System.Math.Min(255.0, 255.0 * (1.0 - cyan) * (1.0 - black)));
            }
            sourceRowStart += SourceStride;
        }
    }
}
