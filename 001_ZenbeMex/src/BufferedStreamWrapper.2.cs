/*
 * Wraps a stream through StreamBase, using either the base defaults or a given buffer size and
 * ownership flag.
 */
using System.IO;

internal sealed class BufferedStreamWrapper : StreamBase
{
    #region Constructors

    public BufferedStreamWrapper(Stream stream)
        : base(stream)
    {
        // Both constructors set this same mode once the base constructor has run.
        SetMode(49);
    }

    public BufferedStreamWrapper(Stream stream, int bufferSize, bool isStreamOwner)
        : base(stream, bufferSize, isStreamOwner)
    {
        SetMode(49);
    }

    #endregion
}
