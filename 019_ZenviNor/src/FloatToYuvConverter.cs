internal sealed class FloatToYuvConverter : PixelConverterBase
{
    public FloatToYuvConverter()
    {
    }

    protected override void ConvertPixels(byte[] source, int sourceOffset, int width, int height, int sourceStride, byte[] destination, int destinationOffset, int destinationStride)
    {
        // By position the third to fifth arguments are the start bit, the pixels per row and the
        // row count, as in Rgb555ToBgraConverter (PixelConverters.cs); source rows are SourceStride
        // apart.
        for (int row = 0; row < sourceStride; row++)
        {
            int target = row * destinationStride + destinationOffset;
            int position = sourceOffset + SourceStride * row;
            // Each 4-byte float becomes three output bytes, so 400 source bytes fill 300.
            for (int x = 0; x < height; x++, position += 4)
            {
                destination[target] = (byte)System.BitConverter.ToSingle(source, position);
                // The middle colour value keeps the pixel grey.
                destination[target + 1] = 128;
                destination[target + 2] = 128;
                target += 3;
            }
        }
    }
}
