/// <summary>
/// Verifies barcode signatures drawn as pictures on a spreadsheet worksheet. VerifyAt returns false
/// unless the page is a Worksheet and the options are BarcodeVerifyOptions. VerifyWorksheet also
/// needs a non-empty Text. It then runs BarcodeVerifier2.VerifyBarcode on each picture's bytes and
/// stops at the first result that is Visible. It applies that picture's bounds to the result and
/// imports it into the options. Verify2 hands the whole check to SignatureVerifier6.VerifyAll.
/// </summary>
internal sealed class BarcodeVerifier3 : TypeCache<BarcodeVerifier3>, IVerifier
{
    public System.Collections.Generic.List<GalnoRas.Signature.Options.VerifyOptions> GetVerifyOptions(StyleSourceBinding binding)
    {
        return (binding.GetSource()).GetVerifyOptions();
    }

    public bool VerifyAt(StyleSourceBinding binding, int pageIndex, object page, GalnoRas.Signature.Options.VerifyOptions options)
    {
        Aspose.Cells.Worksheet worksheet = page as Aspose.Cells.Worksheet;
        GalnoRas.Signature.Options.BarcodeVerifyOptions barcodeVerifyOptions = options as GalnoRas.Signature.Options.BarcodeVerifyOptions;

        bool flag = (worksheet != null) && (barcodeVerifyOptions != null);
        if (flag)
        {
            flag = VerifyWorksheet(worksheet, barcodeVerifyOptions);
        }

        return flag;
    }

    private bool VerifyWorksheet(Aspose.Cells.Worksheet worksheet, GalnoRas.Signature.Options.BarcodeVerifyOptions options)
    {
        bool flag = !string.IsNullOrEmpty(options.Text);
        if (flag)
        {
            SignatureSettings2 settings = new SignatureSettings2();
            Margins2 bounds = null;
            // Reset so that a worksheet with no pictures, or none with a visible barcode, yields
            // false.
            flag = false;
            foreach (Aspose.Cells.Drawing.Picture picture in worksheet.Pictures)
            {
                // Bounds are taken from the picture before settings is replaced by the
                // verification result. They are applied to the new result only on a match.
                bounds = settings.SetBoundsFromCellsPicture(picture);
                using (System.IO.MemoryStream stream = new System.IO.MemoryStream(picture.Data))
                {
                    settings = BarcodeVerifier2.VerifyBarcode(stream, options);
                }

                // The flag follows the last picture tried. After the loop it is true only if the
                // loop stopped at a visible match.
                flag = settings.Visible();
                if (settings.Visible())
                {
                    settings.ApplyBounds(bounds);
                    options.ImportSignature(settings);
                    break;
                }
            }
        }
        return flag;
    }

    public bool Verify2(StyleSourceBinding binding)
    {
        return SignatureVerifier6.VerifyAll<GalnoRas.Signature.Options.BarcodeVerifyOptions>(this, binding);
    }
}
