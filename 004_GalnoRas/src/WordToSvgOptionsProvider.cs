using GalnoRas.Conversion.Options.Convert;
using ZenbeMex;
using ZenbeMex.Saving;

/// <summary>
///  Provides the SVG save options for word processing documents.
/// </summary>
internal sealed class WordToSvgOptionsProvider : LoadConverterBase<Document, SvgSaveOptions>
{
    /// <inheritdoc/>
    public override SvgSaveOptions ConvertItem(Document document, QuavaLioptions quavaLioptions)
    {
        // The options are the same for every document, and quavaLioptions is not read. Images are
        // embedded and no page border is drawn.
        var svgSaveOptions = new SvgSaveOptions();
        svgSaveOptions.ExportEmbeddedImages = true;
        svgSaveOptions.ShowPageBorder = false;
        return svgSaveOptions;
    }
}
