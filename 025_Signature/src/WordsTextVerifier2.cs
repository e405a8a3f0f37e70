/*
 * Checks that a Words document holds a given text, in one of two ways. When a form field title or
 * type is set, it looks through plain and rich text content controls for a run whose text equals
 * the option text; otherwise it looks through shapes on the selected pages. Validity is stored in
 * the option and returned. A non-Words document or another option type gives false.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Layout;
using ZenbeMex.Markup;
using GalnoRas.Signature.Options;

/// <summary>
/// Verifies text signatures in Words documents.
/// </summary>
internal sealed class WordsTextVerifier2 : SingletonBase<WordsTextVerifier2>, ITextVerifier
{
    public bool Verify(VerifyOptionsHolder data, VerifyOptions verifyOptions)
    {
        Document document = data.GetDocument() as Document;
        WordsVerifyTextOptions options = verifyOptions as WordsVerifyTextOptions;
        if (document != null && options != null)
        {
            // Setting either field filter switches to the form field search, and shapes are then
            // not examined.
            bool searchFormFields = !string.IsNullOrEmpty(options.FormTextFieldTitle) || options.FormTextFieldType.HasValue;
            bool found = false;
            data.RaiseProgress();
            if (searchFormFields)
            {
                foreach (StructuredDocumentTag tag in document.GetChildNodes(NodeType.StructuredDocumentTag, true))
                {
                    bool matches = true;
                    // Once a match is found, the remaining tags are not tested, though progress is
                    // still raised for each.
                    if (!found)
                    {
                        if (matches && tag.SdtType != SdtType.PlainText && tag.SdtType != SdtType.RichText)
                        {
                            matches = false;
                        }
                        // AllTextTypes keeps both plain and rich text controls; the other two
                        // values narrow the search to one kind.
                        if (matches && options.FormTextFieldType.HasValue && options.FormTextFieldType != GalnoRas.Signature.Domain.WordsFormTextFieldType.AllTextTypes)
                        {
                            if (options.FormTextFieldType == GalnoRas.Signature.Domain.WordsFormTextFieldType.PlainText && tag.SdtType != SdtType.PlainText)
                            {
                                matches = false;
                            }
                            if (options.FormTextFieldType == GalnoRas.Signature.Domain.WordsFormTextFieldType.RichText && tag.SdtType != SdtType.RichText)
                            {
                                matches = false;
                            }
                        }
                        if (matches && !string.IsNullOrEmpty(options.FormTextFieldTitle) && tag.Title != options.FormTextFieldTitle)
                        {
                            matches = false;
                        }
                        if (matches)
                        {
                            foreach (Run run in tag.GetChildNodes(NodeType.Run, true))
                            {
                                // Each run is compared on its own, so text split across runs, such
                                // as "Sig" and "ned", does not match "Signed".
                                if (run.Text == options.Text)
                                {
                                    found = true;
                                }
                            }
                        }
                    }
                    data.RaiseProgress();
                }
                options.SetValid(found);
                return options.IsValid;
            }

            options.SetValid(false);
            List<int> pages = options.GetPageNumbers(document.PageCount);
            // The count is kept before matched pages are removed, so it measures how many were
            // found.
            int pageCount = pages.Count;
            if (pages != null && pages.Count > 0)
            {
                LayoutCollector collector = new LayoutCollector(document);
                foreach (Shape shape in document.GetChildNodes(NodeType.Shape, true))
                {
                    int pageIndex = collector.GetStartPageIndex(shape);
                    if (pages.Contains(pageIndex))
                    {
                        foreach (Run run in shape.GetChildNodes(NodeType.Run, true))
                        {
                            if (run.Text == options.Text)
                            {
                                pages.Remove(pageIndex);
                                break;
                            }
                        }
                    }
                    data.RaiseProgress();
                }
                // Take pages 1 to 3 with a match only on page 2. With a selection, two pages
                // remain and the check fails; without one, two is below three and it passes.
                options.SetValid(options.HasPageSelection() ? pages.Count == 0 : pages.Count < pageCount);
            }
            return options.IsValid;
        }
        return false;
    }
}
