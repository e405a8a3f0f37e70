/// <summary>
/// Applies QR-code signatures to a spreadsheet document. Sign unwraps the processor's document as
/// an Aspose.Cells Workbook and walks the processor's sign options. It renders each QR-code option
/// onto the workbook through SignatureRenderer.bict and stops early once the processor reports
/// cancellation.
/// </summary>
internal sealed class SignatureApplier4 : TypeCache<SignatureApplier4>, ISigner
{
    public void Sign(SignedDocumentProcessor processor)
    {
        Aspose.Cells.Workbook workbook = processor.GetDocument().__nd86e15a59ac4ef4e4f32b8bb() as Aspose.Cells.Workbook;
        if (workbook == null)
        {
            // Documents that are not workbooks are left untouched and no error is raised.
            return;
        }
        foreach (global::GalnoRas.Signature.Options.SignOptions signOptions2 in processor.GetSignOptions().brwd())
        {
            global::GalnoRas.Signature.Options.QrCodeSignOptions qrCodeSignOptions = signOptions2 as global::GalnoRas.Signature.Options.QrCodeSignOptions;
            // Sign options of any other type are skipped.
            if (qrCodeSignOptions != null)
            {
                try
                {
                    SignatureRenderer.bict(processor, signOptions2, workbook, new SignatureRenderer.RenderCallback(qrCodeSignOptions.__nab12ccebb7f07ccbf74ecc4f));
                }
                finally
                {
                    // This call sits in finally, so it runs even when rendering throws.
                    qrCodeSignOptions.__nd9d569c3bbecd94d441ddc70();
                }
            }
            // Cancellation is checked after each option, so an option already started is finished
            // first.
            if (processor.GetIsCanceled())
            {
                break;
            }
        }
    }

    public void SignWithOptions(SignedDocumentProcessor processor, global::GalnoRas.Signature.Options.SignOptions _)
    {
    }
}
