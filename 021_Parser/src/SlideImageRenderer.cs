/*
 * Renders presentation slides as page images for previews. The constructor maps the requested
 * preview format to an Aspose.Slides image format, and GetPageCount reports the slide count.
 * WritePage renders one slide, saves it to the output stream and disposes the image.
 */
using System;
using System.IO;
using Aspose.Slides;
using GalnoRas.Parser.Options;

internal sealed class SlideImageRenderer : PageRenderer
{
    private readonly Presentation presentation;
    private readonly ImageFormat previewFormat;

    public SlideImageRenderer(PreviewSettings options, Presentation presentation)
        : base(options)
    {
        this.presentation = presentation;

        // PNG and JPEG map directly, and any other format falls back to BMP.
        switch (options.GetFormats())
        {
            case PreviewOptions.PreviewFormats.PNG:
                this.previewFormat = ImageFormat.Png;
                break;
            case PreviewOptions.PreviewFormats.JPEG:
                this.previewFormat = ImageFormat.Jpeg;
                break;
            default:
                this.previewFormat = ImageFormat.Bmp;
                break;
        }
    }

    protected override int GetPageCount()
    {
        return presentation.Slides.Count;
    }

    protected override void WritePage(int pageNumber, Stream output)
    {
        Aspose.Slides.IImage image = null;
        try
        {
            // pageNumber is 1-based, so page 1 renders Slides[0].
            if (GetOptions().HasPagesToRender())
            {
                image = presentation.Slides[pageNumber - 1].GetImage(new System.Drawing.Size(GetOptions().GetFirstPage(), GetOptions().GetLastPage()));
            }
            else
            {
                // Otherwise the slide is rendered at a scale of 1 on both axes.
                image = presentation.Slides[pageNumber - 1].GetImage(1f, 1f);
            }
            image.Save(output, previewFormat);
        }

        finally
        {
            // Runs even when Save throws; the null check covers a failure inside GetImage, where
            // no image was ever created.
            if (image != null)
            {
                ((IDisposable)image).Dispose();
            }
        }
    }
}
