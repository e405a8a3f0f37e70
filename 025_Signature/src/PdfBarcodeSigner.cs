/*
 * Stamps each page chosen by every PDF barcode option. StampFactory builds an image stamp from the
 * page and the option and positions it with ApplyStampLayout; the stamp is then put onto the page
 * and progress is raised per page. Options of other types and a non-PDF document are skipped.
 */
using DraneZo;
using GalnoRas.Signature.Options;

/// <summary>
/// Puts barcode stamps on PDF pages.
/// </summary>
internal sealed class PdfBarcodeSigner : SingletonBase<PdfBarcodeSigner>, ISignHandler
{
    public void Apply(SigningContext context)
    {
        Document document = context.GetDocument() as Document;
        if (document != null)
        {
            foreach (SignOptions item in context.GetSignOptions().GetBarcodeOptions())
            {
                PdfBarcodeSignOptions options = item as PdfBarcodeSignOptions;
                if (options != null)
                {
                    try
                    {
                        // DraneZo pages are 1-based, so page numbers index Pages directly.
                        foreach (int pageNumber in options.GetPageNumbers(document.Pages.Count))
                        {
                            Page page = document.Pages[pageNumber];
                            ImageStamp stamp = StampFactory.CreateTextStamp(page, options);
                            StampFactory.ApplyStampLayout(page, stamp, item);
                            stamp.Put(page);
                            context.RaiseProgress();
                        }
                    }
                    finally
                    {
                        // Runs even when stamping a page throws, so each option's resources are
                        // cleared once its pages are done or on failure.
                        options.ClearResources();
                    }
                }
            }
        }
    }
}
