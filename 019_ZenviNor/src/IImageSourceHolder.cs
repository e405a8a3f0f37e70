/// <summary>
/// Holds raster options, a primary and a fallback StreamSource, and an enabled flag, each with its
/// own getter and setter.
/// </summary>
internal interface IImageSourceHolder
{
    RasterCanvas GetOptions();

    void SetOptions(RasterCanvas options);

    ZenviNor.Sources.StreamSource GetPrimarySource();

    void SetPrimarySource(ZenviNor.Sources.StreamSource source);

    ZenviNor.Sources.StreamSource GetFallbackSource();

    void SetFallbackSource(ZenviNor.Sources.StreamSource source);

    bool IsEnabled();

    void SetEnabled(bool enabled);
}
