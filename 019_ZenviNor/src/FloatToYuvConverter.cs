internal sealed class FloatToYuvConverter : PixelConverterBase
{
    public FloatToYuvConverter()
    {
    }

    protected override void ConvertPixels(byte[] source, int sourceOffset, int width, int height, int sourceStride, byte[] destination, int destinationOffset, int destinationStride)
    {
        int target = 0;
        // Each 4-byte float becomes three output bytes, so 400 source bytes fill 300.
        for (int position = 0; position < source.Length; position += 4)
        {
            destination[target] = (byte)System.BitConverter.ToSingle(source, position);
            // The middle colour value keeps the pixel grey.
            destination[target + 1] = 128;
            destination[target + 2] = 128;
            target += 3;
        }
    }
}
