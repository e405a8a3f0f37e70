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
        for (int row = 0; row < imageHeight; row++)
        {
            int outIdx = outputRowIdx + row * packedValuesPerByte;
            int dataIdx = rowIdx + row * SourceStride;
            int dataEnd = dataIdx + imageWidth;
            // Reads imageWidth gray bytes per row from rowIdx on, one source stride apart; output
            // rows start at outputRowIdx, one destination stride (the last argument) apart.
            while (dataIdx < dataEnd)
            {
                output[outIdx] = data[dataIdx];
                // Every gray byte gets a fully opaque alpha byte.
                output[outIdx + 1] = 0xFF;
                outIdx += 2;
                dataIdx++;
            }
        }
    }
}
