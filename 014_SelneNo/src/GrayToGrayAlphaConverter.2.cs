internal sealed class GrayToGrayAlphaConverter : PixelConverterBase
{
    protected override void ExpandGrayRows(
        byte[] data,
        int rowIdx,
        int imageLeft,
        int imageWidth,
        int imageHeight,
        byte[] output,
        int outputRowIdx,
        int packedValuesPerByte)
    {
        int outIdx = 0;
        int dataIdx = 0;
        // Reads the whole data array from index zero, ignoring rowIdx, width and height; output
        // must hold twice data.Length bytes.
        while (dataIdx < data.Length)
        {
            output[outIdx] = data[dataIdx];
            // Every gray byte gets a fully opaque alpha byte.
            output[outIdx + 1] = 0xFF;
            outIdx += 2;
            dataIdx++;
        }
    }
}
