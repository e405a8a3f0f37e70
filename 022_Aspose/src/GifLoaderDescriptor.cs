/// <summary>
/// Reports Gif as its supported format. It answers CanLoad by whether acg.ikq returns something for
/// the stream, and creates loaders on request.
/// </summary>
internal sealed class GifLoaderDescriptor : Aspose.PSD.IImageLoaderDescriptor, Aspose.PSD.IImageDescriptor
{
    public GifLoaderDescriptor()
    {
    }
    public Aspose.PSD.FileFormat SupportedFormat
    {
        get
        {
            return Aspose.PSD.FileFormat.Gif;
        }
    }
    
    /// <summary>
    /// True whenever acg.ikq returns any non-null value; loadOptions is not consulted.
    /// </summary>
    public bool CanLoad(Aspose.PSD.StreamContainer stream, Aspose.PSD.LoadOptions loadOptions)
    {
        return acg.ikq(stream, true) != null;
    }
    
    public Aspose.PSD.IImageLoader CreateInstance()
    {
        return new PsdImageLoader();
    }
}
