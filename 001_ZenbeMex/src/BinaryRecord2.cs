/*
 * Holds the PeekableStream given to the constructor in a readonly field and returns that same
 * reference from GetContext.
 */
using System.Security.Cryptography;

internal class BinaryRecord2 : DefaultPlaceholder
{
    #region Constructor

    public BinaryRecord2(PeekableStream cert)
    {
        context = cert;
    }

    #endregion

    public PeekableStream GetContext()
    {
        return context;
    }

    private readonly PeekableStream context;
}
