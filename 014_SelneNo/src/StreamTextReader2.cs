/*
 * Reads a whole stream as text up front: every public constructor fills in defaults and chains to
 * the last one, which wraps the stream in a StreamReader and passes it to ReadAllText.
 */
using System.IO;
using System.Text;

internal sealed class StreamTextReader2 : BufferedTextReader
{
    protected StreamTextReader2()
    {
    }

    public StreamTextReader2(Stream stream) : this(stream, null)
    {
    }

    public StreamTextReader2(Stream stream, Encoding encoding) : this(stream, BufferedTextReader.DefaultInitialSize, encoding)
    {
    }

    public StreamTextReader2(Stream stream, int bufferSize) : this(stream, bufferSize, null)
    {
    }

    public StreamTextReader2(Stream stream, int bufferSize, Encoding encoding) : this(stream, bufferSize, BufferedTextReader.DefaultChunkSize, encoding)
    {
    }

    public StreamTextReader2(Stream stream, int bufferSize, int maxCharBufferSize, Encoding encoding)
    {
        StreamReader streamReader;
        // Without an encoding, StreamReader falls back to UTF-8 and detects a byte order mark.
        if (encoding != null)
        {
            streamReader = new StreamReader(stream, encoding);
        }
        else
        {
            streamReader = new StreamReader(stream);
        }
        this.ReadAllText(streamReader, bufferSize, maxCharBufferSize);
    }
}
