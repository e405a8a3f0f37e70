/*
 * Renders Visio diagram pages to SVG using Aspose.Diagram's SVGSaveOptions. Both paths build the
 * options the same way: the loader maps the page number to a page index, and the default font
 * comes from LoadOptions. WritePage hands the page to the loader's page writer when the loader
 * reports pages, and otherwise falls back to the base renderer. OpenPageStream saves the loaded
 * document with those options into a MemoryStream and rewinds it, so readers start at its first
 * byte.
 */
using System.IO;
using Aspose.Diagram.Saving;

/// <summary>
/// Visio document SVG page stream renderer.
/// </summary>
internal sealed class SvgDiagramExporter : SvgPageRenderer
{
    private readonly VisioPageLoader _loader;

    protected override bool UsePageSuffixedIds() => false;

    private VisioPageLoader GetLoader()
    {
        return _loader;
    }

    /// <summary>
    /// Renders page and saves to stream.
    /// </summary>
    protected internal override void WritePage(int pageNumber, Stream stream)
    {
        if (GetLoader().HasPages())
        {
            var saveOptions = GetSaveOptions(pageNumber);
            GetLoader().GetPageWriter().WritePage(pageNumber, stream, saveOptions);
        }
        else
        {
            base.WritePage(pageNumber, stream);
        }
    }

    /// <summary>
    /// Gets the output page stream.
    /// </summary>
    protected override Stream OpenPageStream(int pageNumber)
    {
        var stream = new MemoryStream();
        SVGSaveOptions saveOptions = GetSaveOptions(pageNumber);
        GetLoader().GetDocument().Save(stream, saveOptions);
        stream.Position = 0;
        return stream;
    }

    private SVGSaveOptions GetSaveOptions(int pageNumber)
    {
        var saveOptions = new SVGSaveOptions();
        saveOptions.DefaultFont = LoadOptions.DefaultFontName;
        saveOptions.PageIndex = GetLoader().GetPageIndex(pageNumber);
        return saveOptions;
    }
}
