/// <summary>
/// Describes JPEG 2000 loading: CanLoad asks the detector about the raw stream and drops the
/// detected codec, and CreateInstance returns a new loader on each call.
/// </summary>
internal sealed class Jpeg2000LoaderDescriptor : Aspose.PSD.IImageLoaderDescriptor, Aspose.PSD.IImageDescriptor
{
    public Jpeg2000LoaderDescriptor()
    {
    }

    public Aspose.PSD.FileFormat SupportedFormat
    {
        get
        {
            return Aspose.PSD.FileFormat.Jpeg2000;
        }
    }

    public bool CanLoad(Aspose.PSD.StreamContainer stream, Aspose.PSD.LoadOptions loadOptions)
    {
        Aspose.PSD.FileFormats.Jpeg2000.Jpeg2000Codec codec;
        return Jpeg2000Detector.TryDetect(stream.Stream, false, out codec);
    }

    public Aspose.PSD.IImageLoader CreateInstance()
    {
        return new Jpeg2000ImageLoader();
    }
}
