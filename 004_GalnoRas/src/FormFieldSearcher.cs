/*
 * Adds form field signatures to a search result when the search runs over a PDF document. Refine
 * takes the first FormFieldSearchOptions among the target's options. It turns each field on the
 * chosen pages into a signature, then adds radio button signatures. CreateFormFieldSignature tries
 * text, checkbox, combobox and digital field kinds in order.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using System.Collections.Generic;

internal sealed class FormFieldSearcher : TypeCache<FormFieldSearcher>, ISearchRefiner
{
    /// <summary>
    /// Leaves the result unchanged unless the context is a PdfSignatureSearcher over an
    /// DraneZo.Document.
    /// </summary>
    public SearchResult Refine(
      SearchResult result,
      SearchResultWalker context)
    {
        PdfSignatureSearcher searcher = context as PdfSignatureSearcher;
        if (searcher == null)
            return result;
        DraneZo.Document document = context.GetDocument().__nd86e15a59ac4ef4e4f32b8bb() as DraneZo.Document;
        if (document == null)
            return result;
        // Only the first FormFieldSearchOptions is handled, and the method returns right after it.
        // Progress and cancellation are checked only for options of other types. The search type
        // is logged only when the loop ends without handling one.
        foreach (SearchOptions searchOption in context.GetTarget().aezz())
        {
            FormFieldSearchOptions fieldSearchOptions = searchOption as FormFieldSearchOptions;
            if (fieldSearchOptions != null)
            {
                // A field is kept only if its PageIndex is in this list, which is built from the
                // document's page count.
                List<int> pageNumbers = searchOption.GetPageNumbers(document.Pages.Count);
                foreach (DraneZo.Forms.Field field in document.Form.Fields)
                {
                    if (pageNumbers.Contains(field.PageIndex))
                    {
                        FormFieldSignature signature = FormFieldSearcher.CreateFormFieldSignature(fieldSearchOptions, field, document);
                        if (signature != null)
                            result.AddSignature(signature);
                    }
                }
                // Radio buttons are collected apart from the per-field loop and are added after
                // it.
                foreach (FormFieldSignature radioSignature in RadioButtonFormFieldSignature.FindRadioButtons(fieldSearchOptions, document, pageNumbers))
                    result.AddSignature(radioSignature);
                return result;
            }
            context.RaiseProcessProgress();
            if (searcher.GetIsCanceled())
                break;
        }
        searcher.LogSearchType(SignatureType.FormField);
        return result;
    }

    public static FormFieldSignature CreateFormFieldSignature(
      FormFieldSearchOptions option,
      DraneZo.Forms.Field field,
      DraneZo.Document document)
    {
        // The first non-null result wins, so a field matches at most one kind. Null means no kind
        // fits, and the caller then skips the field.
        FormFieldSignature signature = TextFormFieldSignature.CreateFromField(option, field);
        if (signature == null)
            signature = CheckboxFormFieldSignature.coyn(option, field);
        if (signature == null)
            signature = ComboboxFormFieldSignature.coyq(option, field);
        if (signature == null)
            signature = DigitalFormFieldSignature.cozj(option, field);
        if (signature != null)
        {
            signature.SetPageNumber(new int?(field.PageIndex));
            if (field?.Rect != null)
            {
                // DraneZo page collections are 1-based, so PageIndex is used directly.
                DraneZo.Page page = document.Pages[field.PageIndex];
                // The field rectangle is converted against its own page. Its Top, Left, Width and
                // Height are then copied onto the signature.
                System.Drawing.Rectangle bounds = SignatureStampHelper.ToDrawingRectangle(field.Rect, page);
                signature.Top = bounds.Top;
                signature.Left = bounds.Left;
                signature.Width = bounds.Width;
                signature.Height = bounds.Height;
            }
        }
        return signature;
    }
}
