internal sealed class GrayscaleToYCbCrConverter : FloatConverterBase
{
    public GrayscaleToYCbCrConverter() { }

    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        // Offsets, strides and sizes are ignored: the whole source is read from 0 and the
        // destination written from 0.
        int target = 0;
        for (int index = 0; index < source.Length; index++)
        {
            destination[target++] = source[index];
            destination[target++] = 128;
            destination[target++] = 128;
        }
    }
}
