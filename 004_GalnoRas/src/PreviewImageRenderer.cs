/*
 * Renders a one-page preview of an image. RenderPages saves the image into a memory stream, keeps
 * it in _rasterImageStream and disposes it once base rendering ends. Build, called during that
 * rendering, decodes the stream and saves it in the requested format and size, so it can only run
 * inside RenderPages.
 */
using GalnoRas.Watermark.Options;
using System;
using System.IO;
using A = SelneNo;

internal sealed class PreviewImageRenderer : PreviewRenderer2
{
    private readonly SelneNo.Image _rasterImage;
    private Stream _rasterImageStream;

    public PreviewImageRenderer(PreviewOptions previewOptions, SelneNo.Image rasterImage)
        : base(previewOptions)
    {
        _rasterImage = rasterImage;
    }

    protected override int GetPageCount()
    {
        return 1;
    }

    public override void RenderPages()
    {
        Stream stream = CreateStream();
        _rasterImageStream = stream;

        // The stream is disposed after base rendering, so _rasterImageStream must not be used
        // after this call returns.
        using (stream)
            base.RenderPages();
    }

    /// <summary>
    /// Builds preview file
    /// </summary>
    /// <param name="pageNumber">Page number</param>
    /// <param name="stream">Stream</param>
    protected override void Build(int pageNumber, Stream stream)
    {
        SaveResized(_rasterImageStream, GetOptions().PreviewFormat, GetOptions().Width, GetOptions().Height, stream);
    }

    private static void SaveResized(Stream rasterImageStream, PreviewOptions.PreviewFormats previewFormat, int width, int height, Stream outputStream)
    {
        A.ImageOptionsBase imageOptions;

        // Only BMP, PNG and JPEG are handled; any other format throws ArgumentOutOfRangeException.
        switch (previewFormat)
        {
            case PreviewOptions.PreviewFormats.BMP:
                imageOptions = new A.ImageOptions.BmpOptions();
                break;

            case PreviewOptions.PreviewFormats.PNG:
                imageOptions = new A.ImageOptions.PngOptions();
                break;

            case PreviewOptions.PreviewFormats.JPEG:
                imageOptions = new A.ImageOptions.JpegOptions();
                break;

            default:
                throw new ArgumentOutOfRangeException();
        }
        using (imageOptions)
        {
            using (var rasterImage = new ImageContentPart(rasterImageStream))
            {
                // Resizing needs both sizes to be positive and at least one to differ; for
                // example, a width of 0 keeps the original size.
                if (width > 0 && height > 0)
                {
                    if (rasterImage.GetWidth() != width || rasterImage.GetHeight() != height)
                    {
                        rasterImage.GetImage().Resize(width, height);
                    }
                }

                rasterImage.GetImage().Save(outputStream, imageOptions);
            }
        }
    }

    private Stream CreateStream()
    {
        Stream ms = new MemoryStream(0);
        _rasterImage.Save(ms);
        // Rewinds so that decoding in Build starts at the first byte.
        ms.Seek(0, SeekOrigin.Begin);

        return ms;
    }
}
