/*
 * Base for partial pixel sources built on a TIFF reader at a given offset. Subclasses implement
 * DecodeRegion, which handles one rectangle with a context.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

internal abstract class TiffFrameBase : TiffReaderBase, IPartialPixelSource
{
    private uu state;

    protected TiffFrameBase(TiffStreamReader reader, long offset, TiffImageData data)
        : base(reader, offset, data)
    {
    }

    protected abstract void DecodeRegion(DecodeContext context, Rectangle area);
}
