/*
 * Wraps the stream in a StreamReader, using the given encoding or the reader's default when it is
 * null, and reads chunks from offs for len.
 */
using System.IO;

internal sealed class EncodedTextChunkReader : ChunkedTextReader
{
    public EncodedTextChunkReader(Stream stream, int offs, int len, System.Text.Encoding encoding)
    {
        StreamReader reader = null;
        if (encoding != null)
            reader = new StreamReader(stream, encoding);
        else
            reader = new StreamReader(stream);
        ReadChunks(reader, offs, len);
    }
}
