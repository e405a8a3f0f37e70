/*
 * Runs each text sign option through the signer that matches its implementation kind. A native
 * watermark option is held back and applied after all other options, so the watermark is added
 * last. Signers come from TypeCache.GetOrCreate.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

/// <summary>
/// Dispatches text sign options to the signer of their implementation
/// </summary>
internal sealed class SignatureProcessor2 : TypeCache<SignatureProcessor2>, ISigner
{
    public void Sign(SignedDocumentProcessor processor)
    {
        // Holds the native watermark option; if several qualify, only the last one found is
        // applied.
        TextSignOptions watermarkOptions = null;
        foreach (SignOptions options in processor.GetSignOptions().GetItems())
        {
            TextSignOptions textOptions = options as TextSignOptions;
            if (WatermarkOptionsHelper.IsNativeWatermark(textOptions))
            {
                watermarkOptions = textOptions;
                continue;
            }

            // A kind that matches no case is skipped without signing.
            switch (textOptions.SignatureImplementation)
            {
                case TextSignatureImplementation.Native:
                    TypeCache<NativeTextSigner>.GetOrCreate().Sign(processor, options);
                    break;
                case TextSignatureImplementation.Image:
                    TypeCache<TextSignatureApplier5>.GetOrCreate().Sign(processor, options);
                    break;
                case TextSignatureImplementation.FormField:
                    TypeCache<TextFieldFiller>.GetOrCreate().Sign(processor, options);
                    break;
                case TextSignatureImplementation.Watermark:
                    TypeCache<TextSigner>.GetOrCreate().Sign(processor, options);
                    break;
            }

            // Cancellation stops the loop after the current option has been signed.
            if (processor.GetIsCanceled())
            {
                break;
            }
        }

        // Runs even after cancellation, so a watermark found before the stop is still applied.
        if (watermarkOptions != null)
        {
            TypeCache<TextSigner>.GetOrCreate().Sign(processor, watermarkOptions);
        }
    }

    public void SignWithOptions(SignedDocumentProcessor processor, SignOptions options)
    {
    }
}
