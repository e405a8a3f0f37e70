/*
 * Stamps QR-code signatures onto the pages of a loaded PDF document. ApplySignature does nothing
 * unless the state holds a Document. For each QR-code option of the PDF type, it builds a stamp
 * through StampFactory, applies the layout and puts it on each selected page, raising progress
 * once per page.
 */
using DraneZo;
using DraneZo.Facades;
using DraneZo.Forms;
using GalnoRas.Signature.Options;

/// <summary>
/// The QR code stamp signing implementation
/// </summary>
sealed class PdfQRCodeStamper : SingletonBase<PdfQRCodeStamper>, ISignHandler
{
    /// <summary>
    /// Generates image stamp on pages
    /// </summary>
    /// <param name="state">signing state</param>
    public void ApplySignature(SigningContext state)
    {
        Document document = state.GetDocument() as Document;
        if (document != null)
        {
            foreach (SignOptions pdfStampSignOptions in state.GetSignatureOptions().GetQRCodeOptions())
            {
                // Options of any other type in the QR-code list are skipped without error.
                PdfQRCodeSignOptions qrCodeSignOptions = pdfStampSignOptions as PdfQRCodeSignOptions;
                if (qrCodeSignOptions != null)
                {
                    // The finally block frees the option's resources even when stamping a page
                    // throws.
                    try
                    {
                        // DraneZo page collections are 1-based, so these page numbers must be
                        // 1-based too.
                        foreach (int pageIdx in qrCodeSignOptions.GetPageNumbers(document.Pages.Count))
                        {
                            Page page = document.Pages[pageIdx];
                            // The options are cast to SignTextOptions here, so a QR-code options
                            // object that is not one throws InvalidCastException.
                            ImageStamp imageStamp = StampFactory.CreateTextStamp(page, (SignTextOptions)qrCodeSignOptions);
                            StampFactory.ApplyStampLayout(page, imageStamp, pdfStampSignOptions);
                            imageStamp.Put(page);
                            state.RaiseProgress();
                        }
                    }
                    finally
                    {
                        qrCodeSignOptions.ClearResources();
                    }
                }
            }
        }
    }
}
