/*
 * Stamps a text signature onto selected pages of a DraneZo PDF Document. If the context's document
 * is not a Document, or the options are not PdfSignTextOptions, the method does nothing.
 */
using DraneZo;
using GalnoRas.Signature.Options;

/// <summary>Handles signature of Pdf files by text. Uses DraneZo API.</summary>
internal sealed class PdfTextSigner2 : SingletonBase<PdfTextSigner2>, ISignHandler2
{
    public void SignPdf(SigningContext context, SignOptions signOptions)
    {
        Document document = context.GetDocument() as Document;
        if (document != null)
        {
            PdfSignTextOptions pdfTextSignatureOptions = signOptions as PdfSignTextOptions;
            if (pdfTextSignatureOptions != null)
            {
                try
                {
                    // The page list is computed from the document's page count, and each entry is
                    // used directly as an index into document.Pages.
                    foreach (int pageIndex in pdfTextSignatureOptions.GetPageNumbers(document.Pages.Count))
                    {
                        Page page = document.Pages[pageIndex];
                        ImageStamp imageStamp = StampFactory.CreateTextStamp(page, pdfTextSignatureOptions);
                        // The layout is applied before Put, so the stamp lands at its configured
                        // position.
                        StampFactory.ApplyStampLayout(page, imageStamp, signOptions);
                        imageStamp.Put(page);
                        // Progress is raised once per stamped page.
                        context.RaiseProgress();
                    }
                }
                finally
                {
                    // Option resources are released even when stamping a page throws.
                    pdfTextSignatureOptions.ClearResources();
                }
            }
        }
    }
}
