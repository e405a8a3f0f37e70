/*
 * Renders an image's pages as previews. The page count is 1 unless the image is multipage, and
 * WritePage writes one page to the output stream in the requested format. Each page is first
 * re-encoded into memory and loaded again as a separate image, which is then resized if needed and
 * saved.
 */
using System;
using System.IO;

internal sealed class ImagePageRenderer2 : PageRenderer
{
    private readonly SelneNo.Image image;

    public ImagePageRenderer2(PreviewSettings settings, SelneNo.Image image) : base(settings)
    {
        Singleton<CacheKey>.GetInstance().auo(image, true, string.Empty);
        this.image = image;
    }

    protected override int GetPageCount()
    {
        if (!(image is SelneNo.IMultipageImage))
        {
            return 1;
        }
        return ((SelneNo.IMultipageImage)image).PageCount;
    }

    /// <summary>
    /// pageNumber is 1-based. The values from GetFirstPage and GetLastPage serve as target width
    /// and height, and resizing happens only when both are positive and differ from the page size.
    /// An unsupported format throws before any image work.
    /// </summary>
    protected override void WritePage(int pageNumber, Stream output)
    {
        int width = GetOptions().GetFirstPage();
        int height = GetOptions().GetLastPage();

        SelneNo.ImageOptionsBase saveOptions = CreateSaveOptions(GetOptions().GetFormats());

        using (var ms = new MemoryStream())
        {
            if (image is SelneNo.IMultipageImage)
            {
                ((SelneNo.IMultipageImage)image).Pages[pageNumber - 1].Save(StreamHelpers.PassThroughStream(ms), new SelneNo.ImageOptions.PngOptions());
            }
            else
            {
                image.Save(StreamHelpers.PassThroughStream(ms));
            }
            ms.Position = 0;

            using (var pageImage = SelneNo.Image.Load(StreamHelpers.NormalizeStream(ms)))
            {
                Singleton<CacheKey>.GetInstance().auo(pageImage, true, string.Empty);
                if (width > 0 && height > 0)
                {
                    if (pageImage.Width != width || pageImage.Height != height)
                    {
                        pageImage.Resize(width, height);
                    }
                }
                // A PNG with alpha is drawn over white onto a 32-bit BMP canvas bound to output,
                // so this branch writes BMP whatever format was requested.
                if (pageImage is SelneNo.FileFormats.Png.PngImage png && png.HasAlpha)
                {
                    var bmpOptions = new SelneNo.ImageOptions.BmpOptions { BitsPerPixel = 32 };
                    bmpOptions.Source = new SelneNo.Sources.StreamSource(output);
                    using (var canvas = SelneNo.Image.Create(bmpOptions, pageImage.Width, pageImage.Height))
                    {
                        Singleton<CacheKey>.GetInstance().auo(canvas, true, string.Empty);
                        var graphics = new SelneNo.Graphics(canvas);
                        graphics.Clear(SelneNo.Color.White);
                        graphics.DrawImage(pageImage, new SelneNo.PointF(0, 0));
                        canvas.Save();
                    }
                }
                else
                {
                    pageImage.Save(output, saveOptions);
                }
                // Rewinds output for the caller, so output must be seekable.
                output.Position = 0;
            }
        }
    }

    /// <summary>
    /// Maps the three preview formats to save options; any other value throws.
    /// </summary>
    private static SelneNo.ImageOptionsBase CreateSaveOptions(GalnoRas.Parser.Options.PreviewOptions.PreviewFormats format)
    {
        switch (format)
        {
            case GalnoRas.Parser.Options.PreviewOptions.PreviewFormats.BMP: return new SelneNo.ImageOptions.BmpOptions();
            case GalnoRas.Parser.Options.PreviewOptions.PreviewFormats.JPEG: return new SelneNo.ImageOptions.JpegOptions();
            case GalnoRas.Parser.Options.PreviewOptions.PreviewFormats.PNG: return new SelneNo.ImageOptions.PngOptions();
            default: throw new Exception(ResourceStrings.azv(844074893));
        }
    }
}
