/// <summary>
/// Turns 4-byte pixels stored as B, G, R, A into 2-byte gray and alpha pairs, weighting red 0.2126,
/// green 0.7152 and blue 0.0722 and truncating the result, so pure red 255 gives 54. Source rows
/// step by rowStride and output rows by dstPixelStride.
/// </summary>
internal sealed class GrayscaleConverter4 : PixelConverterBase
{
    protected override void ConvertRow(byte[] inputData, int srcIndex, int srcPixelStride, int width, int height,
        byte[] luminosityData, int dstIndex, int dstPixelStride)
    {
        for (var row = 0; row < height; row++)
        {
            var resultByteNum = dstIndex + dstPixelStride * row;
            //  RGB color model
            var srcRow = srcIndex + rowStride * row;
            for (var col = 0; col < width; col++)
            {
                var b = inputData[srcRow++]; // b
                var gr = inputData[srcRow++]; // g
                var r = inputData[srcRow++]; // r
                var a = inputData[srcRow++]; // a
                luminosityData[resultByteNum++] = (byte)(0.2126 * r + 0.7152 * gr + 0.0722 * b);
                luminosityData[resultByteNum++] = a; // A
            }
        }
    }
}
