/// <summary>
/// Reports the GIF format, accepts a stream only when GifHeader.ReadFrom returns a non-null header
/// for it, and returns a new EldeTixLoader2 as its load result.
/// </summary>
internal sealed class GifFormatHandler : IStreamLoader2, IDataProvider
{
    [System.Runtime.CompilerServices.SpecialName]
    public ImageFormat5 GetImageFormat()
    {
        return ImageFormat5.Gif;
    }

    public bool TryLoad(ZenviNor.StreamContainer stream, EntityAppearance appearance)
    {
        return GifHeader.ReadFrom(stream, true) != null;
    }

    public IShapeReader GetLoadResult()
    {
        return new EldeTixLoader2();
    }
}
