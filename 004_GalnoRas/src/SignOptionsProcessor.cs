/*
 * Walks each set of sign options for a document that has a source, raising one progress event per
 * page number. Returns at once when the source is null.
 */
using GalnoRas.Signature.Options;

internal sealed class SignOptionsProcessor : TypeCache<SignOptionsProcessor>, ISigner
{
    public void Sign(SignedDocumentProcessor processor)
    {
        if (processor.GetDocument().GetSource() == null)
        {
            return;
        }
        foreach (SignOptions options in processor.GetSignOptions().GetOptions())
        {
            if (options != null)
            {
                try
                {
                    foreach (int pageNumber in options.GetPageNumbers(1))
                    {
                        // A false result from the progress event ends the page loop early for
                        // these options.
                        if (!processor.RaiseProcessProgress())
                        {
                            break;
                        }
                    }
                }
                finally
                {
                    // The reset runs even when the loop throws, so the options do not keep page
                    // state.
                    options.ResetState();
                }
            }
            // Checked after each options entry, including null ones, so a cancel stops the whole
            // run.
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
