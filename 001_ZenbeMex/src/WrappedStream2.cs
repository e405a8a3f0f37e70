/*
 * Buffered stream wrapper. Its constructors hand the base stream, and an optional buffer size,
 * straight to NotSafeBufferedStream, and its Dispose(bool) routes all disposal through
 * DisposeCore.
 */
using System.IO;

internal sealed class WrappedStream2 : NotSafeBufferedStream
{
    /// <summary>
    /// Encapsulates the given stream.
    /// </summary>
    public WrappedStream2(Stream baseStream) : base(baseStream)
    {
    }

    /// <summary>
    /// Sets the given buffer size and encapsulates the given stream.
    /// </summary>
    public WrappedStream2(Stream baseStream, int bufferSize) : base(baseStream, bufferSize)
    {
    }

    /// <summary>
    /// A helper to call the internal Dispose method.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // base.Dispose is not called here, so every disposal step happens inside DisposeCore.
        DisposeCore(disposing);
    }
}
