/*
 * Walks the sign options of a processor whose document content is an IDocumentWriter. For each
 * page number an options item yields, it raises a progress event. Each non-null options item is
 * released afterwards, even if enumeration throws.
 */
using GalnoRas.Signature.Options;

internal sealed class SignatureProcessor : TypeCache<SignatureProcessor>, ISigner
{
    public void Sign(SignedDocumentProcessor processor)
    {
        if (!(processor.GetDocument().GetContent() is IDocumentWriter))
        {
            return;
        }

        foreach (SignOptions options in processor.GetSignOptions().GetItems())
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
                    options.Release();
                }
            }

            // Cancellation is checked after each options item, including null ones, and ends the
            // whole run.
            if (processor.GetIsCanceled())
            {
                return;
            }
        }
    }

    public void SignWithOptions(SignedDocumentProcessor processor, SignOptions options)
    {
    }
}
