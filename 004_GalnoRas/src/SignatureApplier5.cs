/*
 * Signs a document once per sign option, handing each option to a signer taken from TypeCache
 * according to its kind. Text options pick a signer from their SignatureImplementation; any other
 * option, or an unlisted implementation, uses the native text signer. Cancellation is checked
 * after each option, so the current one finishes and the remaining ones are skipped.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class SignatureApplier5 : TypeCache<SignatureApplier5>, ISigner
{
    public void Sign(SignedDocumentProcessor processor)
    {
        foreach (SignOptions options in processor.GetSignOptions().GetAll())
        {
            ISignatureHandler4 handler = TypeCache<NativeTextSigner>.GetOrCreate();
            TextSignOptions textOptions = options as TextSignOptions;
            if (textOptions != null)
            {
                switch (textOptions.SignatureImplementation)
                {
                    case TextSignatureImplementation.Native:
                        handler = TypeCache<NativeTextSigner>.GetOrCreate();
                        break;
                    case TextSignatureImplementation.Annotation:
                        handler = TypeCache<PdfTextSigner>.GetOrCreate();
                        break;
                    case TextSignatureImplementation.Image:
                        handler = TypeCache<ImageTextSigner>.GetOrCreate();
                        break;
                    case TextSignatureImplementation.Sticker:
                        handler = TypeCache<TextSignatureApplier2>.GetOrCreate();
                        break;
                    case TextSignatureImplementation.FormField:
                        handler = TypeCache<TextFieldSigner>.GetOrCreate();
                        break;
                    case TextSignatureImplementation.Watermark:
                        handler = TypeCache<WatermarkTextSigner>.GetOrCreate();
                        break;
                }
            }
            // Guards against GetOrCreate yielding no handler, in which case the option is passed
            // over.
            if (handler != null)
            {
                handler.Sign(processor, options);
            }
            if (processor.GetIsCanceled())
            {
                return;
            }
        }
    }

    /// <summary>
    /// Has an empty body, so calling it leaves the document unchanged.
    /// </summary>
    public void SignWithOptions(SignedDocumentProcessor processor, SignOptions options)
    {
    }
}
