/// <summary>
/// The constructor calls KeyFactory.d with ImageFormat2.Tiff. The class reports Tiff, accepts only
/// ImageSource options and returns new TF segments.
/// </summary>
internal sealed class TiffFormat : IPageProvider, IResultProvider
{
    internal TiffFormat()
    {
        KeyFactory.d(StringTable.d(2013453620), new ImageSource(0), ImageFormat2.Tiff);
    }

    public ImageFormat2 GetResult() => ImageFormat2.Tiff;

    public bool AcceptsOptions(RasterImage2 image, ImageBase options)
    {
        return options is ImageSource;
    }

    public Factory3 GetSegment()
    {
        return new TF();
    }
}
