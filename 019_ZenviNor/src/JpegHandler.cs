/// <summary>
/// Accepts only JpegSettings images, reports the Jpeg format, and supplies a new ShapeReaderFactory
/// as its owner.
/// </summary>
internal sealed class JpegHandler : ICadMatchable, IDataProvider
{
    public ImageFormat5 __ncde017aced82d2518ce1bf7a()
    {
        return ImageFormat5.Jpeg;
    }
    
    public bool Accepts(ImageBase image)
    {
        return image is JpegSettings;
    }
    
    public IEntityFactory2 GetOwner()
    {
        return new ShapeReaderFactory();
    }
}
