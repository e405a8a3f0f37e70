/// <summary>
/// TIFF frame reader that keeps a partial ARGB32 pixel loader; the reader, offset and image data go
/// to the base.
/// </summary>
internal sealed class PartialArgbTiffReader : TiffFrameBase
{
    private readonly Aspose.PSD.IPartialArgb32PixelLoader pixelLoader;
    public PartialArgbTiffReader(Aspose.PSD.FileFormats.Tiff.FileManagement.TiffStreamReader reader, Aspose.PSD.IPartialArgb32PixelLoader pixelLoader, long offset, TiffImageData imageData) : base(reader, offset, imageData)
    {
        this.pixelLoader = pixelLoader;
    }
}
