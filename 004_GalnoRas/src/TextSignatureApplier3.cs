/// <summary>
/// Signs a document by walking the processor's sign options and passing each one to a cached signer
/// chosen by its text signature implementation: native, image or watermark. Each options item is
/// read as TextSignOptions. An implementation value other than these three is skipped. The loop
/// stops after the current item once the processor reports cancellation. SignWithOptions does
/// nothing.
/// </summary>
internal sealed class TextSignatureApplier3 : TypeCache<TextSignatureApplier3>, ISigner {
    public void Sign(SignedDocumentProcessor processor) {
        foreach (GalnoRas.Signature.Options.SignOptions options in processor.GetSignOptions().GetItems()) {
            GalnoRas.Signature.Domain.TextSignatureImplementation implementation = (options as GalnoRas.Signature.Options.TextSignOptions).SignatureImplementation;
            switch (implementation) {
            case GalnoRas.Signature.Domain.TextSignatureImplementation.Native:
                TypeCache<PresentationTextSigner>.GetOrCreate().Sign(processor, options);
                break;
            case GalnoRas.Signature.Domain.TextSignatureImplementation.Image:
                TypeCache<PresentationSigner2>.GetOrCreate().Sign(processor, options);
                break;
            case GalnoRas.Signature.Domain.TextSignatureImplementation.Watermark:
                TypeCache<WatermarkTextSigner>.GetOrCreate().Sign(processor, options);
                break;
            }
            if (processor.GetIsCanceled()) {
                return;
            }
        }
    }
    public void SignWithOptions(SignedDocumentProcessor processor, GalnoRas.Signature.Options.SignOptions options) {
    }
}
