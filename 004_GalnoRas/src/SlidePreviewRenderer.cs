/*
 * Renders presentation slides as preview images for the PreviewRenderer2 base. The page count is
 * the number of slides, and each page is exported from Aspose.Slides as TIFF, then saved again
 * with the encoder options chosen once in the constructor. The constructor maps the preview format
 * to BMP, PNG or JPEG options, throwing for any other format. It takes the resolution from
 * PresentationPreviewOptions, or uses 300 for other option types.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;
using Aspose.Slides;
using Aspose.Slides.Export;
using GalnoRas.Watermark.Options;
using GalnoRas.Watermark.Options.Presentation;

internal sealed class SlidePreviewRenderer : PreviewRenderer2
{
    private readonly Presentation presentation;
    private readonly ImageOptionsBase imageOptions;
    private readonly uint resolution;

    public SlidePreviewRenderer(PreviewOptions options, Presentation presentation) : base(options)
    {
        this.presentation = presentation;
        switch (options.PreviewFormat)
        {
            case PreviewOptions.PreviewFormats.BMP:
                imageOptions = new BmpOptions();
                break;
            case PreviewOptions.PreviewFormats.PNG:
                imageOptions = new PngOptions();
                break;
            case PreviewOptions.PreviewFormats.JPEG:
                imageOptions = new JpegOptions();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        PresentationPreviewOptions presentationOptions = options as PresentationPreviewOptions;
        if (presentationOptions != null)
        {
            resolution = presentationOptions.Resolution;
            // Returning here keeps the readonly resolution assigned only once; other option types
            // fall through to the default of 300.
            return;
        }
        resolution = 300u;
    }

    protected override int GetPageCount()
    {
        return ((ICollection)presentation.Slides).Count;
    }

    /// <summary>
    /// Renders one slide to an in-memory TIFF with Aspose.Slides, then re-encodes it with
    /// SelneNo into the requested format.
    /// </summary>
    protected override void RenderPage(int pageNumber, Stream output)
    {
        TiffOptions tiffOptions = new TiffOptions();
        // A valid explicit width and height take precedence, and the DPI resolution is used only
        // when they are absent.
        if (HasValidSize())
        {
            tiffOptions.ImageSize = new System.Drawing.Size(GetOptions().Width, GetOptions().Height);
        }
        else
        {
            tiffOptions.DpiX = resolution;
            tiffOptions.DpiY = resolution;
        }

        using (MemoryStream stream = new MemoryStream())
        {
            presentation.Save(stream, new int[] { pageNumber }, Aspose.Slides.Export.SaveFormat.Tiff, tiffOptions);
            // Save leaves the position at the end of the written TIFF, so rewinding lets
            // ImageContentPart read it from the start.
            stream.Position = 0L;
            using (ImageContentPart part = new ImageContentPart(stream))
            {
                part.GetImage().Save(output, imageOptions);
            }
        }
    }
}
