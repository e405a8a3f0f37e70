/*
 * Signs presentation documents by passing each sign option from the processor to the barcode
 * signer. Documents whose model is not a presentation are left untouched.
 */
using Aspose.Slides;
using GalnoRas.Signature.Options;

internal sealed class QrCodeSignatureHandler : TypeCache<QrCodeSignatureHandler>, ISigner
{
    public void Sign(SignedDocumentProcessor processor)
    {
        var presentation = processor.GetDocument().GetModel() as Presentation;
        if (presentation == null)
        {
            return;
        }

        QrCodeSignOptions qrCodeOptions = null;
        foreach (SignOptions options in processor.GetSignOptions().GetAll())
        {
            qrCodeOptions = options as QrCodeSignOptions;

            PresentationBarcodeSigner.ApplyTextSignature(presentation, processor, qrCodeOptions);
            // Cancellation is checked after each option, so the option in progress is finished
            // before the loop stops.
            if (processor.GetIsCanceled())
            {
                return;
            }
        }
    }

    public void SignWithOptions(SignedDocumentProcessor processor, SignOptions signOptions)
    {
        
    }
}
