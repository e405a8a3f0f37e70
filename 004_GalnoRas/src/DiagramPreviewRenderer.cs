/*
 * Renders single diagram pages to an image stream for previews. The constructor maps the preview
 * format to a save format once. It also fixes resolution and rendering quality once. Each
 * RenderPage call then saves one page with those settings. The page count comes straight from the
 * diagram's page collection.
 */
#nullable enable

internal sealed class DiagramPreviewRenderer : PreviewRenderer2
{
    private readonly global::Aspose.Diagram.Diagram diagram;
    private readonly global::Aspose.Diagram.SaveFileFormat saveFormat;
    private readonly global::Aspose.Diagram.Saving.SmoothingMode smoothingMode;
    private readonly global::Aspose.Diagram.Saving.CompositingQuality compositingQuality;
    private readonly global::Aspose.Diagram.Saving.InterpolationMode interpolationMode;
    private readonly float resolution;

    public DiagramPreviewRenderer(GalnoRas.Watermark.Options.PreviewOptions p1, global::Aspose.Diagram.Diagram p2) : base(p1) {
        diagram = p2;
        global::Aspose.Diagram.SaveFileFormat format;
        // BMP maps to Bmp and PNG to Png; any other preview format falls through to Jpeg.
        if (p1.PreviewFormat != GalnoRas.Watermark.Options.PreviewOptions.PreviewFormats.BMP) {
            global::GalnoRas.Watermark.Options.PreviewOptions.PreviewFormats previewFormats = p1.PreviewFormat;
            format = previewFormats == GalnoRas.Watermark.Options.PreviewOptions.PreviewFormats.PNG
                ? global::Aspose.Diagram.SaveFileFormat.Png
                : global::Aspose.Diagram.SaveFileFormat.Jpeg;
        } else {
            format = global::Aspose.Diagram.SaveFileFormat.Bmp;
        }

        saveFormat = format;
        // Only diagram-specific preview options carry a resolution and a quality switch;
        // HighQualityRendering raises smoothing, compositing and interpolation together.
        if (p1 is GalnoRas.Watermark.Options.Diagram.DiagramPreviewOptions diagramPreviewOptions) {
            resolution = diagramPreviewOptions.Resolution;
            if (diagramPreviewOptions.HighQualityRendering) {
                smoothingMode = global::Aspose.Diagram.Saving.SmoothingMode.HighQuality;
                compositingQuality = global::Aspose.Diagram.Saving.CompositingQuality.HighQuality;
                interpolationMode = global::Aspose.Diagram.Saving.InterpolationMode.High;
            } else {
                smoothingMode = global::Aspose.Diagram.Saving.SmoothingMode.Default;
                compositingQuality = global::Aspose.Diagram.Saving.CompositingQuality.Default;
                interpolationMode = global::Aspose.Diagram.Saving.InterpolationMode.Default;
            }
        } else {
            // Generic preview options get a fixed 300 resolution and default rendering quality.
            resolution = 300f;
            smoothingMode = global::Aspose.Diagram.Saving.SmoothingMode.Default;
            compositingQuality = global::Aspose.Diagram.Saving.CompositingQuality.Default;
            interpolationMode = global::Aspose.Diagram.Saving.InterpolationMode.Default;
        }
    }

    protected override int GetPageCount() {
        int result = diagram.Pages.Count;
        return result;
    }

    /// <summary>
    /// p1 is a 1-based page number, while Aspose page indexes start at 0.
    /// </summary>
    protected override void RenderPage(int p1, global::System.IO.Stream p2) {
        global::Aspose.Diagram.Saving.ImageSaveOptions saveOptions = new global::Aspose.Diagram.Saving.ImageSaveOptions(saveFormat) {
            // For example, page 3 becomes PageIndex 2; PageCount 1 limits the output to that
            // single page.
            PageIndex = p1 - 1,
            PageCount = 1,
            Resolution = resolution,
            CompositingQuality = compositingQuality,
            InterpolationMode = interpolationMode,
            SmoothingMode = smoothingMode
        };
        // The image is written to the caller's stream, which stays open for the caller to manage.
        diagram.Save(p2, saveOptions);
    }
}
