/*
 * Verifies barcode signatures in a PDF document by decoding page images. Verify handles only
 * PDFVerifyBarcodeOptions, and only when the document is a PDF Document. For each option it clears
 * the valid flag, walks the selected pages and combines the per-page results as described at the
 * page loop. VerifyPage saves each image on a page to PNG and hands it to BarcodeHelper. The
 * returned value is the holder's overall IsValid, not a single option's flag.
 */
using System;
using System.IO;
using System.Linq;
using DraneZo;
using GalnoRas.Signature.Options;

/// <summary>
/// Represents PDF image raster barcode processing subhandler
/// </summary>
internal sealed class PdfBarcodeVerifier : SingletonBase<PdfBarcodeVerifier>, IVerifier

{
    public PdfBarcodeVerifier()
    {
    }

    /// <summary>Verified signatures of PDF document by barcodes</summary>
    public bool Verify(VerifyOptionsHolder verificationResult)
    {
        Document document = verificationResult.GetDocument() as Document;
        if (document != null)
        {
            foreach (var options in verificationResult.VerifyOptions().GetOptions())
            {
                PDFVerifyBarcodeOptions verifyOptions = options as PDFVerifyBarcodeOptions;
                if (verifyOptions != null)
                {
                    // The flag is reset first, so an option with no pages to check ends up
                    // invalid.
                    verifyOptions.SetValid(false);
                    var pagesCollection = verifyOptions.GetPageNumbers(document.Pages.Count);
                    if (pagesCollection != null && pagesCollection.Count > 0)
                    {
                        // The starting value sets how pages combine: true when a page selection
                        // exists, and false otherwise.
                        verifyOptions.SetValid(verifyOptions.HasPageSelection());
                        foreach (var pageNumber in pagesCollection)
                        {
                            // if there are verifies signs on current page than refresh verification result
                            // if there is no signs on current page than do nothing
                            bool hasSignToVerify = verifyOptions.HasPageSelection() && verifyOptions.IsValid ||
                                                   !verifyOptions.HasPageSelection() && !verifyOptions.IsValid;
                            // With a page selection, pages are checked only while the option is
                            // still valid, so every page must pass: if page 2 of [1,2,3] fails,
                            // page 3 is skipped and the result stays false. Without a selection,
                            // pages are checked until one passes: if page 1 fails and page 2
                            // passes, the result is true and page 3 is skipped.
                            verifyOptions.SetValid(hasSignToVerify ? VerifyPage(verifyOptions, document.Pages[pageNumber]) : verifyOptions.IsValid);
                            verificationResult.RaiseProgress();
                        }
                    }
                }
            }
        }

        return verificationResult.VerifyOptions().IsValid;
    }

    private bool VerifyPage(PDFVerifyBarcodeOptions options, Page page)
    {
        // An empty expected text fails the page without scanning any image.
        var valid = !string.IsNullOrEmpty(options.Text);
        if (valid)
        {
            // check if there is valid sign among page images
            bool hasSig = false;
            foreach (DraneZo.XImage image in page.Resources.Images)
            {
                using (MemoryStream imgStream = new MemoryStream())
                {
                    // Each image is written to its own PNG stream. The scan stops at the first
                    // match, and a page with no images yields false.
                    image.Save(imgStream, System.Drawing.Imaging.ImageFormat.Png);
                    hasSig = BarcodeHelper.VerifyBarcode(imgStream, options);
                }

                if (hasSig)
                {
                    break;
                }
            }

            valid = hasSig;
        }

        return valid;
    }
}
