/*
 * Ignores the input document and options and always returns new HtmlSaveOptions with Base64
 * images, embedded CSS, document properties, page-break splitting and an Epub save format.
 */
using ZenbeMex;
using ZenbeMex.Saving;
using GalnoRas.Conversion.Options.Convert;

internal sealed class WordToHtmlConverter : LoadConverterBase<Document, HtmlSaveOptions>
{
  public override HtmlSaveOptions ConvertItem(Document input, QuavaLioptions options) => new HtmlSaveOptions()
  {
    ExportImagesAsBase64 = true,
    SaveFormat = SaveFormat.Epub,
    CssStyleSheetType = CssStyleSheetType.Embedded,
    ExportDocumentProperties = true,
    DocumentSplitCriteria = DocumentSplitCriteria.PageBreak
  };
}
