/*
 * Fills text form fields in a ZenbeMex document with the text from the sign options. It walks
 * every structured document tag and skips a tag when a title is set and differs, when the tag is
 * not a plain-text or rich-text field, or when it doesn't match the requested field type. For each
 * filled field it finds the start page, creates a signature for that page and logs the addition.
 */
using ZenbeMex;
using ZenbeMex.Markup;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using System;
using System.Drawing;
using StructuredDocumentTag = ZenbeMex.Markup.StructuredDocumentTag;

/// <summary>
///     Word structured document signer
/// </summary>
internal sealed class TextFieldFiller : TypeCache<TextFieldFiller>, ISignatureHandler4
{
    public void Sign(SignedDocumentProcessor signableDocument, SignOptions signOptions)
    {
        var options = signOptions as TextSignOptions;
        var doc = signableDocument.GetDocument().GetContainer() as Document;
        if (doc == null || options == null)
        {
            return;
        }

        foreach (ZenbeMex.Markup.StructuredDocumentTag sdt in doc.GetChildNodes(NodeType.StructuredDocumentTag, true))
        {
            // A false progress result ends the whole walk at once, and fields filled before that
            // stay changed.
            if (!signableDocument.RaiseProcessProgress())
            {
                return;
            }
            // skip elements by title when it is defined
            if (!String.IsNullOrEmpty(options.FormTextFieldTitle) && sdt.Title != options.FormTextFieldTitle)
            {
                continue;
            }
            // check sdt is supported form text field 
            if (sdt.SdtType != SdtType.RichText && sdt.SdtType != SdtType.PlainText)
            {
                continue;
            }
            // check sdt format type
            if (options.FormTextFieldType != FormTextFieldType.Auto)
            {
                // Auto accepts both kinds of field, while each other setting lets only the
                // matching kind through.
                if (options.FormTextFieldType == FormTextFieldType.PlainText &&
                    sdt.SdtType != SdtType.PlainText)
                {
                    continue;
                }
                if (options.FormTextFieldType == FormTextFieldType.RichText &&
                    sdt.SdtType != SdtType.RichText)
                {
                    continue;
                }
            }
            var isChanged = false;
            // A rich-text field takes the run directly, while a plain-text field wraps its run in
            // a new paragraph. In both cases the old content is removed first.
            switch (sdt.SdtType)
            {
                case SdtType.RichText:
                    sdt.RemoveAllChildren();
                    var run = new Run(doc, options.Text);
                    sdt.AppendChild(run);
                    isChanged = true;
                    break;
                // for plain text format
                case SdtType.PlainText:
                    sdt.RemoveAllChildren();
                    var paragraph = sdt.AppendChild(new Paragraph(doc));
                    var text1 = new ZenbeMex.Run(doc, options.Text);
                    paragraph.AppendChild(text1);
                    isChanged = true;
                    break;
            }

            if (isChanged)
            {
                // A new layout collector is built for each field after its content has changed, so
                // the start page is measured with the new text in place.
                int runStartPageIndex = new ZenbeMex.Layout.LayoutCollector(doc).GetStartPageIndex(sdt);
                // The signature gets a zero-size rectangle at the origin and null as its last
                // argument, so only the page index and the rotation angle come from this field.
                DocumentHelpers2.CreateSignature(new Rectangle(0, 0, 0, 0), options, runStartPageIndex, options.RotationAngle, null);

                signableDocument.LogSignatureAdded(options, 0);
            }
        }
    }
}
