/*
 * Declares WebP support: it matches only PixelRecord options and produces a new
 * RasterizedImageExporter for each request.
 */
using System.Text;

internal sealed class WebpFormatHandler : ICadFilterWithCriteria, IDataProvider
{
    internal WebpFormatHandler()
    {
        // Every construction registers another new PixelRecord under the same resource-string key.
        HandlerRegistry9.RegisterHandler(ResourceStrings2.GetString(-923342317), new PixelRecord());
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public ImageFormat5 GetImageFormat()
    {
        return ImageFormat5.Webp;
    }

    public bool Matches(CadRasterImage2 source, ImageBase options)
    {
        return options is PixelRecord;
    }

    public IExporter GetFilterResult()
    {
        return new RasterizedImageExporter();
    }
}
