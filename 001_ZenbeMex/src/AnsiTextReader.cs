/*
 * Reads RTF symbols from a stream. The string constructor first turns the text into a stream
 * through ToStream with 1252, then follows the stream path.
 */
using System.IO;
internal sealed partial class AnsiTextReader : RtfSymbolReader
{
    private readonly ByteBuffer3 scratch = new ByteBuffer3();
    private AnsiTextReader.TextReaderState state;
    private ByteBuffer3 current;
    private ByteBuffer3 pending;
    internal AnsiTextReader(Stream stream) : base(stream)
    {
    }
    internal AnsiTextReader(string text) : this(ToStream(text, 1252))
    {
    }
}
