/// <summary>
/// Reports the Tiff image format, accepts only TiffImageOptions instances, and returns a new
/// RasterImageLoader3 from every GetOwner call.
/// </summary>
internal sealed class TiffFormatHandler2 : ICadMatchable, IDataProvider
{
    [System.Runtime.CompilerServices.SpecialName]
    public ImageFormat5 __ncde017aced82d2518ce1bf7a()
    {
        return ImageFormat5.Tiff;
    }
    public bool Accepts(ImageBase options)
    {
        return options is TiffImageOptions;
    }
    public IEntityFactory2 GetOwner()
    {
        return new RasterImageLoader3();
    }
}
