/*
 * Checks PDF pages for a QR code that matches each QrCodeVerifyOptions. Verify2 walks every option
 * of the bound source, marks each QR option valid or not from its pages, reports progress per page
 * and stops on cancellation. VerifyAt checks a single page, and VerifyPage scans a page's images
 * until one is recognized.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using GalnoRas.Signature.Options;

internal sealed class QrCodeVerifier : TypeCache<QrCodeVerifier>, IVerifier
{
    public bool Verify2(StyleSourceBinding binding)
    {
        DraneZo.Document document = binding.GetDocument().GetNativeDocument() as DraneZo.Document;
        if (document != null)
        {
            foreach (VerifyOptions options in binding.GetSource().GetVerifyOptions())
            {
                QrCodeVerifyOptions qrOptions = options as QrCodeVerifyOptions;
                if (qrOptions != null)
                {
                    qrOptions.SetValid(false);
                    List<int> pageIndexes = qrOptions.GetPageIndexes(document.Pages.Count);
                    if (pageIndexes != null && pageIndexes.Count > 0)
                    {
                        // With a page selection, every selected page must pass: validity starts
                        // true, and the first failing page fixes it at false. Without one, any
                        // page suffices: validity starts false, and the first passing page fixes
                        // it at true. For example, selected pages 0 and 2 with only page 0
                        // matching end invalid.
                        qrOptions.SetValid(qrOptions.HasPageSelection());
                        foreach (int pageIndex in pageIndexes)
                        {
                            bool mustCheck = qrOptions.HasPageSelection() && qrOptions.IsValid
                                || !qrOptions.HasPageSelection() && !qrOptions.IsValid;
                            qrOptions.SetValid(mustCheck ? VerifyPage(qrOptions, document.Pages[pageIndex]) : qrOptions.IsValid);
                            // A false return from RaiseProcessProgress stops the page loop for
                            // this option only; cancellation is checked after each option.
                            if (!binding.RaiseProcessProgress())
                                break;
                        }
                    }
                }

                if (binding.GetIsCanceled())
                    break;
            }
        }
        return binding.GetSource().IsVerified();
    }

    public List<VerifyOptions> GetVerifyOptions(StyleSourceBinding binding)
    {
        return binding.GetSource().GetVerifyOptions();
    }

    public bool VerifyAt(StyleSourceBinding binding, int pageNumber, object page, VerifyOptions options)
    {
        QrCodeVerifyOptions qrOptions = options as QrCodeVerifyOptions;
        DraneZo.Page pdfPage = page as DraneZo.Page;
        bool result = qrOptions != null && pdfPage != null;
        if (result)
            result = VerifyPage(qrOptions, pdfPage);
        return result;
    }

    private bool VerifyPage(QrCodeVerifyOptions options, DraneZo.Page page)
    {
        // Empty search text fails without scanning any images.
        bool found = !string.IsNullOrEmpty(options.Text);
        if (found)
        {
            SignatureSettings2 settings = new SignatureSettings2();
            found = false;
            foreach (DraneZo.XImage image in page.Resources.Images)
            {
                Margins2 bounds = settings.SetBoundsFromXImage(image);
                using (MemoryStream imageStream = new MemoryStream())
                {
                    // Each image is rendered to PNG in memory for the barcode check, and its
                    // bounds are taken before the settings object is replaced by the result.
                    image.Save(imageStream, ImageFormat.Png);
                    settings = BarcodeVerifier2.VerifyQrCode(imageStream, options);
                }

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
