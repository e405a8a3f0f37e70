/// <summary>
/// On construction, registers a RenderSettings8 handler under a resource-string key. It then
/// reports the GIF format, matches only options of type RenderSettings8 and supplies a
/// GifImageWriter as its exporter.
/// </summary>
internal sealed class DefaultRegistration : ICadFilterWithCriteria, IDataProvider
{

    internal DefaultRegistration()
    {
        HandlerRegistry9.RegisterHandler(ResourceStrings2.GetString(-923527741), new RenderSettings8());

    }

    [System.Runtime.CompilerServices.SpecialName]
    public ImageFormat5 __ncde017aced82d2518ce1bf7a()
    {
        return ImageFormat5.Gif;
    }

    public bool Matches(CadRasterImage2 image, ImageBase options)
    {
        return options is RenderSettings8;
    }

    public IExporter GetFilterResult()
    {
        return new GifImageWriter();
    }
}
