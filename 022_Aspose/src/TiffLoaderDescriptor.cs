/// <summary>
/// Recognises TIFF input and creates TiffImageLoader instances. CanLoad asks TiffReaderFactory.qad
/// for a reader and treats any non-null result as a match. It turns an ImageLoadException into
/// false; other exception types propagate.
/// </summary>
internal sealed class TiffLoaderDescriptor : Aspose.PSD.IImageLoaderDescriptor, Aspose.PSD.IImageDescriptor
{
    public TiffLoaderDescriptor()
    {
    }
    public Aspose.PSD.FileFormat SupportedFormat
    {
        get { return Aspose.PSD.FileFormat.Tiff; }
    }
    public bool CanLoad(Aspose.PSD.StreamContainer stream, Aspose.PSD.LoadOptions loadOptions)
    {
        bool canLoad = false;
        try
        {
            // The position is saved so that a probe that does not throw returns the stream to
            // where the caller had it.
            long position = stream.Stream.Position;
            if (TiffReaderFactory.qad(stream, false) != null)
            {
                canLoad = true;
            }

            stream.Stream.Position = position;
        }
        catch (Aspose.PSD.CoreExceptions.ImageLoadException)
        {
            canLoad = false;
        }

        return canLoad;
    }
    public Aspose.PSD.IImageLoader CreateInstance()
    {
        return new TiffImageLoader();
    }
}
