/// <summary>
/// Wraps another partial raw data loader: each chunk it receives is converted into a new buffer by
/// the pixel converter, then passed on with the same rectangle and points.
/// </summary>
internal sealed class RasterLoader : Aspose.PSD.IPartialRawDataLoader
{
    private readonly PixelConverterBase converter;
    private readonly Aspose.PSD.IPartialRawDataLoader loader;
    public RasterLoader(PixelConverterBase converter, Aspose.PSD.IPartialRawDataLoader loader)
    {
        this.converter = converter;
        this.loader = loader;
    }

    public void Process(Aspose.PSD.Rectangle rectangle, byte[] data, Aspose.PSD.Point start, Aspose.PSD.Point end)
    {
        // Size is the source format's bytes per pixel times the rectangle area; for example, 32
        // bits on a 10x4 rectangle gives 4 * 40 = 160 bytes.
        byte[] converted = new byte[converter.SourceFormat.BitsPerPixel / 8 * rectangle.Width * rectangle.Height];
        this.converter.ConvertPixels(rectangle, data, 0, converted, 0);
        this.loader.Process(rectangle, converted, start, end);
    }

    /// <summary>
    /// Ignores the load options and behaves like the four-argument overload.
    /// </summary>
    public void Process(Aspose.PSD.Rectangle rectangle, byte[] data, Aspose.PSD.Point start, Aspose.PSD.Point end, Aspose.PSD.LoadOptions loadOptions)
    {
        this.Process(rectangle, data, start, end);
    }
}
