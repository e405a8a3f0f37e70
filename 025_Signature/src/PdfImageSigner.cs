/*
 * Stamps each page chosen by every PDF image option with an image stamp made from the option's
 * image stream and placed by StampFactory.ApplyStampLayout, raising progress per page. Other
 * option types and a non-PDF document are skipped.
 */
using DraneZo;
using GalnoRas.Signature.Options;

/// <summary>
/// Puts image stamps on PDF pages.
/// </summary>
internal sealed class PdfImageSigner : SingletonBase<PdfImageSigner>, ISignHandler
{
    public void Apply(SigningContext context)
    {
        Document document = context.GetDocument() as Document;
        if (document != null)
        {
            foreach (SignOptions item in context.GetSignOptions().GetImageOptions())
            {
                PdfSignImageOptions options = item as PdfSignImageOptions;
                if (options != null)
                {
                    try
                    {
                        // DraneZo pages are 1-based, so page numbers index Pages directly.
                        foreach (int pageNumber in options.GetPageNumbers(document.Pages.Count))
                        {
                            Page page = document.Pages[pageNumber];
                            // The image stream is requested anew for every page, and a fresh stamp
                            // is built each time.
                            ImageStamp stamp = new ImageStamp(options.GetImageStream());
                            StampFactory.ApplyStampLayout(page, stamp, item);
                            stamp.Put(page);
                            context.RaiseProgress();
                        }
                    }
                    finally
                    {
                        // Releases the option's resources after its last page or when stamping
                        // throws.
                        options.ClearResources();
                    }
                }
            }
        }
    }
}
