/*
 * Wraps a stream in the base chunked writer; both constructors write a header with the value 49
 * right after the base constructor runs.
 */
using System.IO;

#pragma warning disable
internal sealed class PageBufferedStream : ChunkedStreamWriter
{
    public PageBufferedStream(Stream input) : base(input)
    {
        WriteHeader(49);
    }

    public PageBufferedStream(Stream input, int expectedLength, bool autoGrow) : base(input, expectedLength, autoGrow)
    {
        WriteHeader(49);
    }
}
