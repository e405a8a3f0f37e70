/*
 * Renders one diagram page at a time to a stream as PNG through Aspose.Diagram, reusing a single
 * ImageSaveOptions object across calls.
 */
using System.IO;

/// <summary>
/// A diagram renderer, uses <c>Aspose.Diagram</c> API.
/// </summary>
internal sealed class DiagramImageExporter : PngViewBase
{
    private Aspose.Diagram.Saving.ImageSaveOptions saveOptions;
    private readonly VisioViewer model;

    private VisioViewer Model
    {
        get { return model; }
    }

    protected internal override void WritePageStream(int number, Stream target)
    {
        Aspose.Diagram.Saving.ImageSaveOptions options = SaveOptions(number);
        Model.PageRenderer().RenderImageTo(number, options, target);
    }

    /// <summary>
    /// Options are built on first use for a single page, without enlargement, with the default font
    /// from pngOptions. Later calls reuse them. PageIndex is set from MapPageNumber only when the
    /// renderer reports no visible pages; otherwise it keeps its earlier value.
    /// </summary>
    private Aspose.Diagram.Saving.ImageSaveOptions SaveOptions(int number)
    {
        if (saveOptions == null)
        {
            saveOptions = new Aspose.Diagram.Saving.ImageSaveOptions(Aspose.Diagram.SaveFileFormat.Png);
            saveOptions.PageCount = 1;
            saveOptions.EnlargePage = false;
            saveOptions.DefaultFont = pngOptions.DefaultFontName;
        }

        if (!Model.PageRenderer().HasVisiblePages())
        {
            saveOptions.PageIndex = Model.MapPageNumber(number);
        }

        return saveOptions;
    }
}
