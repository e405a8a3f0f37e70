/*
 * Dispatches text signing to a renderer chosen by each option's SignatureImplementation. Sign
 * handles each option in the processor's list and checks for cancellation after each one.
 * SignWithOptions handles one option for a processor cast to ImageSignature3. Non-text options and
 * null processors are skipped silently.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class SignatureDispatcher : TypeCache<SignatureDispatcher>, ISigner
{
    public void Sign(SignedDocumentProcessor processor)
    {
        foreach (SignOptions options in processor.GetSignOptions().GetItems())
        {
            TextSignOptions textSignOptions = options as TextSignOptions;
            SignText(processor, textSignOptions);
            if (processor.GetIsCanceled())
            {
                break;
            }
        }
    }

    public void SignWithOptions(SignedDocumentProcessor processor, SignOptions options)
    {
        ImageSignature3 imageSignature = processor as ImageSignature3;
        TextSignOptions textSignOptions = options as TextSignOptions;
        SignText(imageSignature, textSignOptions);
    }

    private void SignText(SignedDocumentProcessor processor, TextSignOptions options)
    {
        if (processor != null && options != null)
        {
            try
            {
                TextSignatureImplementation textSignatureImplementation = options.SignatureImplementation;
                // The unsigned subtraction folds a range test into one comparison: values 1 and 2
                // go to TextSignatureProcessor, and of all other values only Watermark reaches
                // TextSignRenderer.
                if ((uint)(textSignatureImplementation - 1) > 1u)
                {
                    if (textSignatureImplementation != TextSignatureImplementation.Watermark)
                    {
                        return;
                    }
                    TypeCache<TextSignRenderer>.GetOrCreate().Sign(processor, options);
                }
                else
                {
                    TypeCache<TextSignatureProcessor>.GetOrCreate().Sign(processor, options);
                }
            }
            finally
            {
                // Clears the options' state even when a renderer throws.
                options.ResetState();
            }
        }
    }
}
