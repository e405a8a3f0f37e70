internal sealed class GrayscaleRowConverter : PixelRowConverter {
    public GrayscaleRowConverter() {
    }
    /// <summary>
    /// Converts rows of four-byte pixels into grayscale pixels followed by an opaque alpha byte.
    /// </summary>
    /// <param name="data">Source data</param>
    /// <param name="sourceOffset">Offset of the first source row</param>
    /// <param name="width">width</param>
    /// <param name="pixelCount">Number of pixels per row</param>
    /// <param name="rowCount">Number of rows</param>
    /// <param name="newData">new data</param>
    /// <param name="destinationOffset">Offset of the first destination row</param>
    /// <param name="stride">Destination stride</param>
    protected override void ConvertToGrayscale(byte[] data, int sourceOffset, int width, int pixelCount, int rowCount, byte[] newData, int destinationOffset, int stride) {
        for (int x = 0; x < rowCount; x++) {
            // Source rows start czsd bytes apart.
            int sums = sourceOffset + czsd * x;
            int dst = x * stride + destinationOffset;
            int index = sums;

            for (int y = 0; y < pixelCount; y++) {
                byte r = data[index++];
                byte g = data[index++];
                byte b = data[index++];
                // The fourth source byte of each pixel is skipped and never reaches the output.
                index++;

                // The weights sum to 1.0, so the result stays within 0 to 255 and fits a byte; the
                // cast truncates any fraction.
                newData[dst++] = (byte)(0.2126 * b + 0.7152 * g + 0.0722 * r);
                // Alpha is always written as 255.
                newData[dst++] = 255;
            }
        }
    }
}
