/*
 * Walks the processor's sign options when the processor, viewed as ImageSignature3, has an image.
 * For each non-null options object it raises one progress event per page number, stops that loop
 * on a false progress result, and returns once the processor reports cancellation.
 */
using GalnoRas.Signature.Options;

internal sealed class SignatureApplier2 : TypeCache<SignatureApplier2>, ISigner
{
    public void Sign(SignedDocumentProcessor processor)
    {
        if (((object)processor as ImageSignature3).Image != null)
        {
            foreach (SignOptions options in processor.GetSignOptions().GetAll())
            {
                if (options != null)
                {
                    try
                    {
                        foreach (int page in options.GetPageNumbers(1))
                        {
                            if (!processor.RaiseProcessProgress())
                            {
                                break;
                            }
                        }
                    }
                    finally
                    {
                        // Runs in finally, so each options object is reset even when its page loop
                        // stops early or throws.
                        options.Reset();
                    }
                }
                if (processor.GetIsCanceled())
                {
                    return;
                }
            }
        }
    }

    public void SignWithOptions(SignedDocumentProcessor processor, SignOptions options)
    {
    }
}
