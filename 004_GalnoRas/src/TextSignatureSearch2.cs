/*
 * Finds text signatures in a PDF page by page: annotations, text box form fields and stamps are
 * matched against every text search option in the walker's target. Options are first mapped to the
 * pages they select. Then each page gathers the options that cover it and tests its items against
 * them, making at most one signature per item. Signatures are buffered and added to the result
 * after the page loop ends, and then the text search type is logged. A walker that is not a
 * PdfSignatureSearcher, or that has no document, gets its result back unchanged.
 */
using System.Collections.Generic;

internal sealed class TextSignatureSearch2 : TypeCache<TextSignatureSearch2>, ISearchRefiner {
    public GalnoRas.Signature.Domain.SearchResult Refine(GalnoRas.Signature.Domain.SearchResult result, SearchResultWalker walker)
    {
        // The cast yields null for other walker types, and the null check then skips all
        // searching.
        PdfSignatureSearcher searcher = walker as PdfSignatureSearcher;
        DraneZo.Document document;
        if (searcher != null && (document = searcher.PdfDocument()) != null)
        {
            // Signatures collect here and reach the result only after the page loop ends, whether
            // it ends normally or through cancellation.
            List<GalnoRas.Signature.Domain.TextSignature> textSignatures = new List<GalnoRas.Signature.Domain.TextSignature>();
            // Keyed by options object; built once before the page loop and read again for every
            // page to decide which options apply.
            Dictionary<GalnoRas.Signature.Options.TextSearchOptions, List<int>> dictionary = new Dictionary<GalnoRas.Signature.Options.TextSearchOptions, List<int>>();
            GalnoRas.Signature.Options.TextSearchOptions textSearchOptions;
            // Non-text search options in the target fail the cast below and are ignored.
            foreach (GalnoRas.Signature.Options.SearchOptions searchOptions in walker.GetTarget().afaa())
            {
                if ((textSearchOptions = searchOptions as GalnoRas.Signature.Options.TextSearchOptions) != null)
                {
                    List<int> list = textSearchOptions.GetPageNumbers(document.Pages.Count);
                    // An empty page list selects no page at all, so the option is left out of the
                    // map and never tested.
                    if (list != null && list.Count == 0)
                    {
                        continue;
                    }
                    // Dictionary.Add throws if the same options object appears twice in the
                    // target.
                    dictionary.Add(textSearchOptions, list);
                }
            }
            // DraneZo pages are 1-based, so i runs from 1 to Count and is compared directly
            // with the page lists and Field.PageIndex.
            for (int i = 1; i <= document.Pages.Count; i++)
            {
                // Holds the options whose page list contains page i. It keeps the order in which
                // the map enumerates its entries.
                List<GalnoRas.Signature.Options.TextSearchOptions> list2 = new List<GalnoRas.Signature.Options.TextSearchOptions>();
                foreach (KeyValuePair<GalnoRas.Signature.Options.TextSearchOptions, List<int>> keyValuePair in dictionary)
                {
                    if (keyValuePair.Value.Contains(i))
                    {
                        list2.Add(keyValuePair.Key);
                    }
                }
                // Pages that no option selects are skipped entirely, including the cancellation
                // check at the end of the block.
                if (list2.Count >= 1)
                {
                    DraneZo.Page page = document.Pages[i];
                    foreach (DraneZo.Annotations.Annotation annotation in page.Annotations)
                    {
                        DraneZo.Annotations.FreeTextAnnotation freeTextAnnotation = annotation as DraneZo.Annotations.FreeTextAnnotation;
                        DraneZo.Annotations.TextAnnotation textAnnotation = annotation as DraneZo.Annotations.TextAnnotation;
                        // Only free text and text annotations are considered; other annotation
                        // kinds are passed over.
                        if (freeTextAnnotation != null || textAnnotation != null)
                        {
                            // The break after a match means the first matching option in list2
                            // wins, so one annotation never produces more than one signature even
                            // when several options match it.
                            foreach (GalnoRas.Signature.Options.TextSearchOptions textSearchOptions2 in list2)
                            {
                                if (freeTextAnnotation != null && textSearchOptions2.MatchesSignatureImplementation(GalnoRas.Signature.Domain.TextSignatureImplementation.Annotation) && BarcodeVerifier2.MatchSearchText(freeTextAnnotation.Contents, textSearchOptions2, textSearchOptions2.MatchType, null))
                                {
                                    GalnoRas.Signature.Domain.TextSignature textSignature = this.CreateSignature(0, page, freeTextAnnotation.Contents, textSearchOptions2, GalnoRas.Signature.Domain.TextSignatureImplementation.Annotation, freeTextAnnotation.Rect);
                                    textSignature.SetSearchOptions(textSearchOptions2);
                                    textSignatures.Add(textSignature);
                                    break;
                                }
                                if (textAnnotation != null && textSearchOptions2.MatchesSignatureImplementation(GalnoRas.Signature.Domain.TextSignatureImplementation.Sticker) && BarcodeVerifier2.MatchSearchText(textAnnotation.Contents, textSearchOptions2, textSearchOptions2.MatchType, null))
                                {
                                    GalnoRas.Signature.Domain.TextSignature textSignature2 = this.CreateSignature(0, page, textAnnotation.Contents, textSearchOptions2, GalnoRas.Signature.Domain.TextSignatureImplementation.Sticker, textAnnotation.Rect);
                                    textSignature2.SetSearchOptions(textSearchOptions2);
                                    textSignatures.Add(textSignature2);
                                    break;
                                }
                            }
                        }
                    }
                    // All form fields are enumerated on every selected page and filtered by
                    // PageIndex, so each field is tested only on its own page.
                    foreach (DraneZo.Forms.Field field in document.Form.Fields)
                    {
                        if (field.PageIndex == i)
                        {
                            foreach (GalnoRas.Signature.Options.TextSearchOptions textSearchOptions3 in list2)
                            {
                                DraneZo.Forms.TextBoxField textBoxField;
                                if ((textBoxField = (field as DraneZo.Forms.TextBoxField)) != null && textSearchOptions3.MatchesSignatureImplementation(GalnoRas.Signature.Domain.TextSignatureImplementation.FormField) && BarcodeVerifier2.MatchSearchText(textBoxField.Value, textSearchOptions3, textSearchOptions3.MatchType, null))
                                {
                                    GalnoRas.Signature.Domain.TextSignature textSignature3 = this.CreateSignature(0, page, textBoxField.Value, textSearchOptions3, GalnoRas.Signature.Domain.TextSignatureImplementation.FormField, textBoxField.Rect);
                                    textSignatures.Add(textSignature3);
                                    break;
                                }
                            }
                        }
                    }
                    // The content editor comes from the walker for each selected page; if it
                    // returns null, stamps on that page are not searched.
                    DraneZo.Facades.PdfContentEditor pdfContentEditor = walker.GetOrCreateContentEditor();
                    if (pdfContentEditor != null)
                    {
                        foreach (DraneZo.Facades.StampInfo stampInfo in pdfContentEditor.GetStamps(i))
                        {
                            foreach (GalnoRas.Signature.Options.TextSearchOptions textSearchOptions4 in list2)
                            {
                                // The single & evaluates MatchSearchText even when the option
                                // excludes native stamps; the combined condition still requires
                                // both to be true.
                                if (textSearchOptions4.MatchesSignatureImplementation(GalnoRas.Signature.Domain.TextSignatureImplementation.Native) & BarcodeVerifier2.MatchSearchText(stampInfo.Text, textSearchOptions4, textSearchOptions4.MatchType, null))
                                {
                                    // Only stamps pass a real id here; annotations and form fields
                                    // pass 0, which yields an empty signature id.
                                    GalnoRas.Signature.Domain.TextSignature textSignature4 = this.CreateSignature(stampInfo.StampId, page, stampInfo.Text, textSearchOptions4, GalnoRas.Signature.Domain.TextSignatureImplementation.Native, stampInfo.Rectangle);
                                    textSignatures.Add(textSignature4);
                                    break;
                                }
                            }
                        }
                    }
                    // Cancellation is checked after each selected page, so signatures found on
                    // earlier pages are still added to the result.
                    if (searcher.GetIsCanceled())
                    {
                        break;
                    }
                }
            }
            foreach (GalnoRas.Signature.Domain.TextSignature signature in textSignatures)
            {
                result.AddSignature(signature);
            }
            // Logged whenever a document was searched, even if no signature was found.
            searcher.LogSearchType(GalnoRas.Signature.Domain.SignatureType.Text);
        }
        return result;
    }

    /// <summary>
    /// Builds a text signature from a matched item, converting its rectangle and tagging it with
    /// the page number and an id derived from the stamp id.
    /// </summary>
    private GalnoRas.Signature.Domain.TextSignature CreateSignature(int stampId, DraneZo.Page page, string text, GalnoRas.Signature.Options.TextSearchOptions options, GalnoRas.Signature.Domain.TextSignatureImplementation implementation, DraneZo.Rectangle rectangle)
    {
        // A stamp id of 0 becomes an empty id; any other value, such as 5, becomes its decimal
        // text "5".
        string signatureId = stampId == 0 ? "" : stampId.ToString();
        System.Drawing.Rectangle rect = SignatureStampHelper.ToDrawingRectangle(rectangle);
        // Flips the vertical coordinate against the page height, e.g. a page height of 842 and a Y
        // of 100 give a Y of 742.
        rect.Y = (int)page.Rect.Height - rect.Y;
        GalnoRas.Signature.Domain.TextSignature result = ImageMatcher.CreateTextSignature(text, options, implementation, page.Number, rect, signatureId);
        return result;
    }
}
