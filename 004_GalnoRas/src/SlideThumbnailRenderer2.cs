using GalnoRas.Metadata.Options;
using Aspose.Slides;
using System.IO;

/// <summary>
/// Renders presentation slides to images.
/// </summary>
internal sealed class SlideThumbnailRenderer2 : PreviewGenerator4 
{
    private readonly Presentation presentation;
    private readonly System.Drawing.Imaging.ImageFormat imageFormat;

    /// <summary>
    /// Initializes a new instance of the <see cref="SlideThumbnailRenderer2"/> class.
    /// </summary>
    /// <param name="options">The preview options to get document data.</param>
    /// <param name="presentation">The presentation to render.</param>
    public SlideThumbnailRenderer2(PreviewOptions options, Presentation presentation)
        : base(options)
    {
        this.presentation = presentation;
        this.imageFormat = System.Drawing.Imaging.ImageFormat.Bmp;

        // BMP is the default; PNG maps to Png, and every other format to Jpeg.
        if (options.PreviewFormat != PreviewOptions.PreviewFormats.BMP)
        {
            this.imageFormat = options.PreviewFormat == PreviewOptions.PreviewFormats.PNG ? System.Drawing.Imaging.ImageFormat.Png : System.Drawing.Imaging.ImageFormat.Jpeg;
        }
    }

    /// <summary>
    /// Gets the presentation slides count.
    /// </summary>
    protected override int GetPageCount()
    {
        return this.presentation.Slides.Count;
    }

    /// <summary>
    /// Renders presentation slide to the specified stream.
    /// </summary>
    /// <param name="pageNumber">The presentation slide number.</param>
    /// <param name="stream">The stream to render.</param>
    protected override void SavePage(int pageNumber, Stream stream)
    {
        System.Drawing.Bitmap bmp;
        if (this.HasDimensions())
        {
            // Page numbers are 1-based; page 1 renders slide index 0.
            bmp = this.presentation.Slides[pageNumber - 1].GetThumbnail(new System.Drawing.Size(this.GetPreviewOptions().Width, this.GetPreviewOptions().Height));
        }
        else
        {
            // A scale of 1 on both axes keeps the slide's own size.
            bmp = this.presentation.Slides[pageNumber - 1].GetThumbnail(1,1);
        }

        // A resolution replaces the first thumbnail. Width and height win when both are positive;
        // otherwise the scale is resolution over 96, e.g. 192 gives 2.
        if (this.HasResolution())
        {
            var resolutionRatio = this.GetPreviewOptions().Resolution / 96f;
            bmp.Dispose();
            bmp = (this.GetPreviewOptions().Width > 0 && this.GetPreviewOptions().Height > 0) ? this.presentation.Slides[pageNumber - 1].GetThumbnail(new System.Drawing.Size(this.GetPreviewOptions().Width, this.GetPreviewOptions().Height)) : this.presentation.Slides[pageNumber - 1].GetThumbnail(resolutionRatio, resolutionRatio);
        }

        // Only the last rendered bitmap is saved.
        using (bmp)
        {
            bmp.Save(stream, this.imageFormat);
        }
    }
}
