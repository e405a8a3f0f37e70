/*
 * Checks barcode verification options against the pages of a document taken from an operation,
 * marks each option valid or invalid, and returns the overall result reported by the operation's
 * source. Verify2 loops over every option and the pages it selects, while VerifyAt checks one page
 * the caller supplies; both rely on VerifyPage. VerifyPage saves each image on a page as PNG,
 * passes it to BarcodeVerifier2.VerifyBarcode, and imports the first visible match into the
 * options. Progress and cancel checks on the operation can end the loops early.
 */
using System.Collections.Generic; 
using System.IO; 
using GalnoRas.Signature.Options; 

/// <summary> 
/// Verifies barcode signatures on the pages of a PDF document. 
/// </summary> 
internal sealed class BarcodeVerifier4 : TypeCache<BarcodeVerifier4>, IVerifier 
{ 
    public bool Verify2(StyleSourceBinding operation) 
    { 
        DraneZo.Document document = operation.GetDocument().GetInnerDocument() as DraneZo.Document; 
        if (document != null) 
        { 
            foreach (VerifyOptions options in operation.GetSource().GetVerifyOptions()) 
            { 
                BarcodeVerifyOptions barcodeOptions = options as BarcodeVerifyOptions; 
                if (barcodeOptions != null) 
                { 
                    // Reset first so an option whose page list is null or empty ends up invalid.
                    barcodeOptions.SetValid(false); 
                    List<int> pageIndexes = barcodeOptions.GetPageIndexes(document.Pages.Count); 
                    if (pageIndexes != null && pageIndexes.Count > 0) 
                    { 
                        // With a page selection the flag starts true and every page must pass;
                        // without one it starts false and any page passing is enough.
                        barcodeOptions.SetValid(barcodeOptions.HasPageSelection()); 
                        foreach (int pageIndex in pageIndexes) 
                        { 
                            // Example with no selection over pages 0, 1 and 2 where only page 1
                            // matches: page 0 is checked and fails, page 1 passes, and page 2 is
                            // skipped, so the result is true. With a selection, the first failing
                            // page fixes the result at false.
                            bool needsCheck = barcodeOptions.HasPageSelection() && barcodeOptions.IsValid || !barcodeOptions.HasPageSelection() && !barcodeOptions.IsValid; 
                            barcodeOptions.SetValid(needsCheck ? VerifyPage(barcodeOptions, document.Pages[pageIndex]) : barcodeOptions.IsValid); 
                            // A false result here only ends the page loop for this option;
                            // cancellation below ends the loop over options.
                            if (!operation.RaiseProcessProgress()) 
                            { 
                                break; 
                            } 
                        } 
                    } 
                } 
     
                if (operation.GetIsCanceled()) 
                { 
                    break; 
                } 
            } 
        } 
     
        // The result comes from the source, which holds the flags set above, not from a local
        // value.
        return operation.GetSource().IsVerified(); 
    } 
     
    public List<VerifyOptions> GetOptions(StyleSourceBinding operation) 
    { 
        return operation.GetSource().GetVerifyOptions(); 
    } 
     
    public bool VerifyAt(StyleSourceBinding operation, int pageNumber, object page, VerifyOptions options) 
    { 
        BarcodeVerifyOptions barcodeOptions = options as BarcodeVerifyOptions; 
        DraneZo.Page pdfPage = page as DraneZo.Page; 
     
        // Wrong option or page types give false instead of throwing.
        bool result = barcodeOptions != null && pdfPage != null; 
        if (result) 
        { 
            result = VerifyPage(barcodeOptions, pdfPage); 
        } 
        return result; 
    } 
     
    private bool VerifyPage(BarcodeVerifyOptions options, DraneZo.Page page) 
    { 
        // Empty Text means there is nothing to match, so the page fails.
        bool found = !string.IsNullOrEmpty(options.Text); 
        if (found) 
        { 
            SignatureSettings2 settings = new SignatureSettings2(); 
            found = false; 
            foreach (DraneZo.XImage image in page.Resources.Images) 
            { 
                // Bounds are read from the image now because settings is replaced by the
                // VerifyBarcode result; they are applied to that result below.
                Margins2 bounds = settings.SetBoundsFromXImage(image); 
                using (MemoryStream stream = new MemoryStream()) 
                { 
                    image.Save(stream, System.Drawing.Imaging.ImageFormat.Png); 
                    settings = BarcodeVerifier2.VerifyBarcode(stream, options); 
                } 
     
                // The first image with a visible barcode decides the page, and the loop stops
                // there.
                found = settings.Visible(); 
                if (settings.Visible()) 
                { 
                    settings.ApplyBounds(bounds); 
                    options.ImportSignature(settings); 
                    break; 
                } 
            } 
        } 
        return found; 
    } 
} 
