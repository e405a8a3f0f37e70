/*
 * Sends search output text to a stream through a StreamWriter created over it, and leaves format,
 * header and footer to the base class. Disposing disposes the writer and, with it, the stream.
 */
using System.IO;
using GalnoRas.Search.Options;

internal sealed class StreamTextWriter : SearchTextWriter
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly StreamWriter writer;

    public StreamTextWriter(Stream stream, OutputFormat format, string header, string footer)
        : base(format, header, footer)
    {
        writer = new StreamWriter(stream);
    }

    public override void Dispose()
    {
        writer.Dispose();
    }

    protected override void WriteText(string text)
    {
        writer.Write(text);
    }
}
