/*
 * Verifies QR-code signatures placed as pictures in spreadsheet worksheets. VerifyAt accepts only
 * a Worksheet with QrCodeVerifyOptions and returns false for anything else. VerifyWorksheet
 * returns false when the option text is empty. Otherwise it scans each picture's data with
 * BarcodeVerifier2 and stops at the first visible result, whose bounds and signature are copied
 * into the options. Verify2 passes the whole check to SignatureVerifier6.VerifyAll.
 */
using System.Collections.Generic;
using System.IO;
using Aspose.Cells;
using Aspose.Cells.Drawing;
using GalnoRas.Signature.Options;

internal sealed class QrCodeVerifier3 : TypeCache<QrCodeVerifier3>, IVerifier
{
    /// <summary>
    /// Returns the available options.
    /// </summary>
    /// <param name="handler"></param>
    /// <returns></returns>
    public List<VerifyOptions> GetOptions(StyleSourceBinding handler)
    {
        return handler.GetSource().GetVerifyOptions();
    }

    public bool VerifyAt(StyleSourceBinding handler, int pageNumber, object pageContentObject, VerifyOptions option)
    {
        var worksheet = pageContentObject as Worksheet;
        var qrCodeOptions = option as QrCodeVerifyOptions;

        bool isVerified = (worksheet != null) && (qrCodeOptions != null);

        if (isVerified)
        {
            isVerified = VerifyWorksheet(worksheet, qrCodeOptions);
        }

        return isVerified;
    }

    private bool VerifyWorksheet(Worksheet sheet, QrCodeVerifyOptions options)
    {
        // If text is not empty then verify content
        bool isVerified = !string.IsNullOrEmpty(options.Text);

        if (isVerified)
        {
            SignatureSettings2 result = new SignatureSettings2();
            Margins2 bounds = null;
            isVerified = false;

            // A worksheet with no pictures leaves isVerified false.
            foreach (Picture picture in sheet.Pictures)
            {
                // The bounds are taken before result is replaced by this picture's scan, so they
                // can be applied to the match.
                bounds = result.SetBoundsFromCellsPicture(picture);
                using (MemoryStream ms = new MemoryStream(picture.Data))
                {
                    result = BarcodeVerifier2.VerifyQrCode(ms, options);
                }
                // Because the loop breaks on the first visible result, true means a picture
                // matched, and false means none did.
                isVerified = result.Visible();
                // break if verified
                if (result.Visible())
                {
                    result.ApplyBounds(bounds);
                    options.ImportSignature(result);
                    break;
                }
            }
        }

        return isVerified;
    }

    public bool Verify2(StyleSourceBinding handler)
    {
        return SignatureVerifier6.VerifyAll<QrCodeVerifyOptions>(this, handler);
    }
}
