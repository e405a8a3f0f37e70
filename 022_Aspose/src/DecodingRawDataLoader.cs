/*
 * Wraps another IPartialRawDataLoader. Each incoming raw rectangle is first converted by a
 * PixelConverterBase into a new buffer, which is then passed on with the same rectangle and
 * points.
 */
using Aspose.PSD;

internal sealed class DecodingRawDataLoader : IPartialRawDataLoader
{
    private readonly PixelConverterBase converter;
    private readonly IPartialRawDataLoader target;

    public DecodingRawDataLoader(PixelConverterBase pixelConverter, IPartialRawDataLoader targetLoader)
    {
        converter = pixelConverter;
        target = targetLoader;
    }

    public void Process(Rectangle rectangle, byte[] data, Point start, Point end)
    {
        // The size is whole bytes per source pixel times the area. For example, 24 bpp over a 10×4
        // rectangle gives 3 × 40 = 120 bytes.
        byte[] converted = new byte[converter.sourceFormat.BitsPerPixel / 8 * rectangle.Width * rectangle.Height];
        converter.ReadPixels(rectangle, data, 0, converted, 0);
        target.Process(rectangle, converted, start, end);
    }

    public void Process(Rectangle rectangle, byte[] data, Point start, Point end, LoadOptions loadOptions)
    {
        // loadOptions is dropped, so both overloads follow the same conversion path.
        Process(rectangle, data, start, end);
    }
}
