/// <summary>
/// Picks a signer for each sign option of the context and applies it in list order. Every option
/// starts with the text stamp signer. For PDF text options, the signature implementation can
/// replace it with the annotation, image, sticker, form-field or watermark signer, and a value not
/// in the switch keeps the stamp signer.
/// </summary>
internal sealed class SignatureDispatcher : SingletonBase<SignatureDispatcher>, ISignHandler {
    public SignatureDispatcher() {
    }
    public void Dispatch(SigningContext context) {
        // Options are applied one by one to the same context, so later signers see the changes
        // made by earlier ones.
        foreach (GalnoRas.Signature.Options.SignOptions options in context.GetSignOptions().GetItems()) {
            ISignHandler2 handler = SingletonBase<TextStampSigner>.Instance();
            if (options is GalnoRas.Signature.Options.PdfSignTextOptions) {
                switch (((GalnoRas.Signature.Options.PdfSignTextOptions)options).SignatureImplementation) {
                case GalnoRas.Signature.Domain.PdfTextSignatureImplementation.Stamp:
                    handler = SingletonBase<TextStampSigner>.Instance();
                    break;
                case GalnoRas.Signature.Domain.PdfTextSignatureImplementation.Annotation:
                    handler = SingletonBase<PdfTextStamper>.Instance();
                    break;
                case GalnoRas.Signature.Domain.PdfTextSignatureImplementation.Image:
                    handler = SingletonBase<PdfTextSigner2>.Instance();
                    break;
                case GalnoRas.Signature.Domain.PdfTextSignatureImplementation.Sticker:
                    handler = SingletonBase<PdfTextSignatureHandler>.Instance();
                    break;
                case GalnoRas.Signature.Domain.PdfTextSignatureImplementation.TextToFormField:
                    handler = SingletonBase<PdfTextFieldFiller>.Instance();
                    break;
                case GalnoRas.Signature.Domain.PdfTextSignatureImplementation.Watermark:
                    handler = SingletonBase<PdfTextSignApplier>.Instance();
                    break;
                }
            }
            if (handler != null) {
                handler.Apply(context, options);
            }
        }
    }
}
