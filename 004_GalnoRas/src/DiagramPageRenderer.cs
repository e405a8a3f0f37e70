/*
 * Renders single diagram pages to image streams for previews. The constructor fixes the image
 * format from the preview options, and RenderPage saves one page, sized to the requested
 * dimensions when there are any.
 */
using System.IO;
using Aspose.Diagram;
using Aspose.Diagram.Saving;
using GalnoRas.Metadata.Options;

internal sealed class DiagramPageRenderer : PreviewGenerator4
{
    private readonly Diagram diagram;
    private readonly SaveFileFormat saveFormat;

    public DiagramPageRenderer(PreviewOptions options, Diagram diagram) : base(options)
    {
        this.diagram = diagram;
        // Only PNG and BMP are mapped explicitly; any other requested format is rendered as JPEG.
        switch (options.PreviewFormat)
        {
            case PreviewOptions.PreviewFormats.PNG:
                saveFormat = SaveFileFormat.Png;
                break;
            case PreviewOptions.PreviewFormats.BMP:
                saveFormat = SaveFileFormat.Bmp;
                break;
            default:
                saveFormat = SaveFileFormat.Jpeg;
                break;
        }
    }

    protected override int GetPageCount()
    {
        return diagram.Pages.Count;
    }

    protected override void RenderPage(int pageNumber, Stream output)
    {
        // Page numbers arrive 1-based while PageIndex is 0-based, so page 1 renders index 0.
        ImageSaveOptions options = new ImageSaveOptions(saveFormat) { PageIndex = pageNumber - 1 };
        if (HasDimensions())
        {
            // Requested pixel sizes are converted to points at the save options' resolution.
            options.PageSize = new PageSize(
                (float)MathUtility.PixelsToPoints(GetPreviewOptions().Width, options.Resolution),
                (float)MathUtility.PixelsToPoints(GetPreviewOptions().Height, options.Resolution));
        }

        diagram.Save(output, options);
    }
}
