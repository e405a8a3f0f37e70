using System.IO;

/// <summary>
/// Encoder whose format name comes from a resource string. It refuses every source in CanEncode,
/// reports layer support, and writes each frame by passing the image, stream, region and JPEG
/// encoder options to RasterDrawing.d.
/// </summary>
internal sealed class ImageStreamWriter : CodecBase
{
    public ImageStreamWriter()
    {
    }

    protected override string FormatName()
    {
        return ResourceStrings.GetString(-1405867941);
    }

    protected override bool CanEncode(BindingSource source, DirectoryBase options)
    {
        return false;
    }

    protected override bool SupportsLayers()
    {
        return true;
    }

    protected override void WriteContent(ImageWriterInfo.FrameCursor cursor, ImageSource2 image, Stream stream, DirectoryBase options, ImageRegion region)
    {
        // Options must be JpegEncoderOptions; any other DirectoryBase type throws
        // InvalidCastException here.
        JpegEncoderOptions jpegOptions = (JpegEncoderOptions)options;
        RasterDrawing.d(image, stream, jpegOptions.nim(), null, jpegOptions, region);
    }
}
