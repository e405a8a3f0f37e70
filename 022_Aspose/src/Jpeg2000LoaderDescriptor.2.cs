/// <summary>
/// Describes the JPEG 2000 loader: CanLoad probes the container's stream with
/// Jpeg2000Reader.DetectCodec, and CreateInstance returns a new loader on each call.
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

    public bool CanLoad(Aspose.PSD.StreamContainer container, Aspose.PSD.LoadOptions loadOptions)
    {
        Aspose.PSD.FileFormats.Jpeg2000.Jpeg2000Codec jpeg2000Codec;
        // Only the detection result matters; the codec found is discarded.
        return Jpeg2000Reader.DetectCodec(container.Stream, false, out jpeg2000Codec);
    }

    public Aspose.PSD.IImageLoader CreateInstance()
    {
        return new Jpeg2000ImageLoader();
    }
}
