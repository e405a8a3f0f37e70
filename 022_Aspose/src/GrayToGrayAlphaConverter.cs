/// <summary>
/// Expands gray samples into gray and opaque alpha pairs.
/// </summary>
internal sealed class GrayToGrayAlphaConverter : PixelConverterBase
{
    protected override void ConvertRow(
        byte[] source,
        int sourceOffset,
        int x,
        int y,
        int width,
        byte[] destination,
        int destinationOffset,
        int destinationLength)
    {
        int target = 0;
        // The loop runs over the whole source array, not over width, and writes from index 0, so
        // destination must be twice the source length.
        for (int i = 0; i < source.Length; i++)
        {
            destination[target] = source[i];
            // Gray samples carry no alpha, so every pixel is made fully opaque.
            destination[target + 1] = 255;
            target += 2;
        }
    }
}
