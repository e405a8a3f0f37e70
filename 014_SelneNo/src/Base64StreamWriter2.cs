using System;
using System.IO;

/// <summary>
/// Writes the content of a stream as Base64 text.
/// </summary>
internal sealed class Base64StreamWriter2
{
    private readonly Stream _stream;

    public Base64StreamWriter2(Stream stream)
    {
        _stream = stream;
    }

    public void WriteBase64Stream(StreamWriter writer)
    {
        // A fixed prefix is written before the encoded data.
        writer.Write(StringTable.GetString(1522697495));
        byte[] buffer = ImageFormatDetector.GetBufferOrBytes(_stream);
        // Encodes only the stream length, since the returned buffer may be larger than the data it
        // holds.
        writer.Write(Convert.ToBase64String(buffer, 0, (int)_stream.Length));
    }
}
