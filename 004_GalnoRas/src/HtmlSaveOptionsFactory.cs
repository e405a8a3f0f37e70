using ZenbeMex;
using ZenbeMex.Saving;
using GalnoRas.Conversion.Options.Convert;

/// <summary>
/// Word document to AZW3 conversion options factory
/// </summary>
internal sealed class HtmlSaveOptionsFactory : LoadConverterBase<Document, HtmlSaveOptions>
{
    /// <summary>
    /// Create new conversion options
    /// </summary>
    /// <param name="quavaLioptions">Conversion options</param>
    /// <returns>Save options</returns>
    public override HtmlSaveOptions ConvertItem(Document source, QuavaLioptions quavaLioptions)
    {
        // Images are written as Base64 and CSS is embedded, so the AZW3 output does not rely on
        // separate image or stylesheet files.
        var options = new HtmlSaveOptions()
        {
            ExportImagesAsBase64 = true,
            SaveFormat = SaveFormat.Azw3,
            CssStyleSheetType = CssStyleSheetType.Embedded,
            ExportDocumentProperties = true
        };

        return options;
    }
}
