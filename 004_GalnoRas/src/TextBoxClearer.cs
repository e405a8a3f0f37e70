/*
 * Clears the value of the first text box form field on the metadata's page whose value and
 * rectangle match the given text signature metadata, and reports how many fields it cleared.
 */
using DraneZo;
using DraneZo.Forms;

using GalnoRas.Signature.Domain.Signatures.MetaInfo;

/// <summary>
/// Textbox Signature clearer
/// </summary>
internal sealed class TextBoxClearer : TypeCache<TextBoxClearer>, SignatureWriter
{
    /// <inheritdoc />
    public int RemoveFreeTextAnnotation(PdfPageSource2 source, TextSignatureMetaInfo metaInfo)
    {
        var count = 0;
        var page = source.GetPage(metaInfo.PageNumber);
        foreach (var formField in source.PdfDocument().Form.Fields)
        {
            var field = formField as TextBoxField;

            if (field != null && field.PageIndex == metaInfo.PageNumber && StampPlacement.IsTextMetaInfoAt(metaInfo, field.Value, page, field.Rect, 1))
            {
                field.Value = string.Empty;
                count++;
                // Stopping at the first match means the returned count is only ever 0 or 1.
                break;
            }
        }

        return count;
    }
}
