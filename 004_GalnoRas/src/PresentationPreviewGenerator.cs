/*
 * Renders the slides of a presentation as preview pages. The page count is the number of slides,
 * and each page is written as one image in the format picked from the options.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using Aspose.Slides;

using GalnoRas.Parser.Options;

internal sealed class PresentationPreviewGenerator : PagePreviewer
{
    private readonly Presentation presentation;

    private readonly ImageFormat imageFormat;

    public PresentationPreviewGenerator(PreviewOptions options, Presentation presentation)
        : base(options)
    {
        this.presentation = presentation;
        // PNG and JPEG are mapped directly; any other preview format falls back to BMP.
        switch (options.PreviewFormat)
        {
            case PreviewOptions.PreviewFormats.PNG:
                this.imageFormat = ImageFormat.Png;
                break;
            case PreviewOptions.PreviewFormats.JPEG:
                this.imageFormat = ImageFormat.Jpeg;
                break;
            default:
                this.imageFormat = ImageFormat.Bmp;
                break;
        }
    }

    protected override int ReadPageCount()
    {
        return this.presentation.Slides.Count;
    }

    protected override void WritePage(int pageNumber, Stream stream)
    {
        Bitmap bitmap;
        // Page numbers start at 1, so page 1 renders Slides[0]. With a valid size the thumbnail
        // uses the requested width and height; otherwise it is rendered at scale 1 on both axes.
        if (Options().HasValidSize())
        {
            bitmap = (Bitmap)this.presentation.Slides[pageNumber - 1].GetThumbnail(new Size(Options().Width, Options().Height));
        }
        else
        {
            bitmap = (Bitmap)this.presentation.Slides[pageNumber - 1].GetThumbnail(1, 1);
        }

        // The bitmap is disposed after saving, but the output stream stays open for the caller.
        using (bitmap)
        {
            bitmap.Save(stream, imageFormat);
        }
    }
}
