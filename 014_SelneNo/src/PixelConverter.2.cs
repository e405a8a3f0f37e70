/// <summary>
/// Hands the conversion to amxe.Convert with amwv and amwn added; destinationStride is not passed
/// on.
/// </summary>
internal sealed class PixelConverter : PixelConverterBase
{
    protected override void ConvertPixels(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        amxe.Convert(amwv, source, sourceOffset, sourceLength, width, height, amwn, destination, destinationOffset);
    }
}
