/*
 * Previews a TIFF image by treating each of its frames as one page.
 */
using System.IO;
using SelneNo.FileFormats.Tiff;
using GalnoRas.Watermark.Options;

internal sealed class TiffFramePreview : PreviewRenderer
{
    private readonly TiffImage tiffImage;

    public TiffFramePreview(PreviewOptions previewOptions, TiffImage TiffImage)
        : base(previewOptions)
    {
        tiffImage = TiffImage;
    }

    protected override int GetPageCount()
    {
        return tiffImage.Frames.Length;
    }

    protected override Stream CreatePageStream(int idx)
    {
        MemoryStream stream = new MemoryStream();
        // Setting ActiveFrame before Save chooses which frame is written. The image keeps that
        // frame active afterward, and the returned stream is left positioned at its end.
        tiffImage.ActiveFrame = tiffImage.Frames[idx];
        tiffImage.Save(stream, GetImageOptions());
        return stream;
    }
}
