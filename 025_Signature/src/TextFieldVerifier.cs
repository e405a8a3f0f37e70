using System;

using DraneZo;
using DraneZo.Forms;

using GalnoRas.Signature.Options;
using GalnoRas.Signature.Domain;

/// <summary>
/// PDF form text field verifier.
/// </summary>
internal sealed class TextFieldVerifier : SingletonBase<TextFieldVerifier>, ITextVerifier
{
    /// <summary>
    /// Verifies according to the specified context.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="verifyOptions">The verify options.</param>
    /// <returns>True if the text value matches with the field value.</returns>
    public bool VerifyTextFields(VerifyOptionsHolder context, VerifyOptions verifyOptions)
    {
        Document pdfDocument = context.GetDocument() as Document;
        PDFVerifyTextOptions textVerifyOptions = verifyOptions as PDFVerifyTextOptions;
        if (pdfDocument != null && textVerifyOptions != null)
        {
            textVerifyOptions.SetValid(false);
            //Iterate through all document fields and check them for signature entities
            foreach (DraneZo.Forms.Field field in pdfDocument.Form.Fields)
            {
                bool useTextBoxField = field is TextBoxField && !(field is RichTextBoxField);
                bool useRichTextBoxField = field is RichTextBoxField;

                context.RaiseProgress();

                if (useTextBoxField || useRichTextBoxField)
                {
                    if (textVerifyOptions.FormTextFieldType != null
                        && textVerifyOptions.FormTextFieldType != PdfFormTextFieldType.AllTextTypes)
                    {
                        if (textVerifyOptions.FormTextFieldType == PdfFormTextFieldType.PlainText && !useTextBoxField)
                            continue;

                        if (textVerifyOptions.FormTextFieldType == PdfFormTextFieldType.RichText && !useRichTextBoxField)
                            continue;
                    }

                    if ((String.IsNullOrEmpty(textVerifyOptions.FormTextFieldTitle) ||
                        field.FullName == textVerifyOptions.FormTextFieldTitle))
                    {
                        if (field.Value == textVerifyOptions.Text)
                        {
                            textVerifyOptions.SetValid(true);
                            break;
                        }
                    }
                }
            }
            return textVerifyOptions.IsValid;
        }
        return false;
    }
}
