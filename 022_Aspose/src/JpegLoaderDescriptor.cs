/*
 * Reports JPEG as its format and accepts a stream only when JpegImageLoader's signature and decode
 * checks both pass. It creates a new loader on each request.
 */
using Aspose.PSD.ImageLoadOptions;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Jpeg;

internal sealed class JpegLoaderDescriptor : Aspose.PSD.IImageLoaderDescriptor, Aspose.PSD.IImageDescriptor
{
    public JpegLoaderDescriptor() { }

    public Aspose.PSD.FileFormat SupportedFormat
    {
        get { return Aspose.PSD.FileFormat.Jpeg; }
    }

    public bool CanLoad(Aspose.PSD.StreamContainer stream, Aspose.PSD.LoadOptions loadOptions)
    {
        // The && short-circuits, so CanDecode runs only after the signature matches. The
        // loadOptions argument is not consulted.
        return JpegImageLoader.CheckSignature(stream) && JpegImageLoader.CanDecode(stream);
    }

    public Aspose.PSD.IImageLoader CreateInstance()
    {
        return new JpegImageLoader();
    }
}
