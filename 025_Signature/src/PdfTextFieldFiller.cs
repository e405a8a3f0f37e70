/*
 * Writes the text of PdfSignTextOptions into matching text fields of a PDF form; another document
 * type or options type leaves the document untouched. A field matches when its FullName equals
 * FormTextFieldTitle, or matches regardless of name when the title is empty, and it must be a text
 * box of the kind FormTextFieldType asks for.
 */
using DraneZo.Forms;
using GalnoRas.Signature.Options;
using GalnoRas.Signature.Domain;

/// <summary>
/// Represents signature handler for Pdf document which allows adding text to the form field
/// </summary>
internal sealed class PdfTextFieldFiller : SingletonBase<PdfTextFieldFiller>, ISignHandler2
{
    public PdfTextFieldFiller()
    {
    }

    #region Implementation

    public void Fill(SigningContext context, SignOptions opts)
    {
        DraneZo.Document document;
        PdfSignTextOptions options;
        document = context.GetDocument() as DraneZo.Document;
        options = opts as PdfSignTextOptions;
        if (document != null && options != null)
        {
            foreach (DraneZo.Forms.Field field in document.Form.Fields)
            {
                var foundTitle = string.IsNullOrEmpty(options.FormTextFieldTitle) || field.FullName == options.FormTextFieldTitle;
                if (foundTitle)
                {
                    bool isPlainTextField = field is TextBoxField && !(field is RichTextBoxField);
                    bool isRichTextField = field is RichTextBoxField;
                    var flag = true;
                    if (flag)
                        flag = isPlainTextField || isRichTextField;
                    // Default accepts plain and rich text boxes; PlainText or RichText narrows the
                    // match to that one kind, so a rich field is skipped under PlainText.
                    if (flag && options.FormTextFieldType != PdfFormTextFieldType.Default)
                    {
                        isPlainTextField = options.FormTextFieldType == PdfFormTextFieldType.PlainText && isPlainTextField;
                        isRichTextField = options.FormTextFieldType == PdfFormTextFieldType.RichText && isRichTextField;
                        flag = isPlainTextField || isRichTextField;
                    }
                    if (flag)
                        field.Value = options.Text;
                    // Progress is raised once per title match, whether written or not: an empty
                    // title over three fields raises it three times.
                    context.RaiseProgress();
                }
            }
        }
    }
    #endregion
}
