/*
 * Wraps the stream in a StreamReader, using the given encoding or the default when null, and
 * passes it with the start line and position to Initialize.
 */
using System.IO;
using System.Text;

internal sealed class TextStreamReader : LineReaderBase
{
    public TextStreamReader(Stream stream, int lineNumber, int linePosition, Encoding encoding)
    {
        StreamReader reader = encoding != null
            ? new StreamReader(stream, encoding)
            : new StreamReader(stream);
        Initialize(reader, lineNumber, linePosition);
    }
}
