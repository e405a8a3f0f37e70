/*
 * Exposes the stream container's two constructors, one of which also forwards the disposeStream
 * flag.
 */
using System.IO;
using Aspose.PSD;

internal sealed class StreamWrapper : StreamContainer
{
    internal StreamWrapper(Stream stream)
        : base(stream)
    {
    }

    internal StreamWrapper(Stream stream, bool disposeStream)
        : base(stream, disposeStream)
    {
    }
}
