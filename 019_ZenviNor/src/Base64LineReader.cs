/*
 * Encodes a byte range to Base64 once, then hands the text out in chunks of at most 76 characters.
 * EncodeLines joins those chunks with a separator, placing none after the last chunk.
 */
using System;
using System.Text;

internal sealed class Base64LineReader
{
    private readonly string _encoded;
    private int _position;

    public Base64LineReader(byte[] data, int offset, int length)
    {
        _encoded = Convert.ToBase64String(data, offset, length);
    }

    public string NextChunk()
    {
        // With 200 encoded characters, successive calls return 76, 76 and 48 characters; after
        // that, calls return an empty string.
        int length = Math.Min(76, _encoded.Length - _position);
        string chunk = _encoded.Substring(_position, length);
        _position += length;
        return chunk;
    }

    public bool IsAtEnd()
    {
        return _position >= _encoded.Length;
    }

    public static string EncodeLines(byte[] data, string separator)
    {
        Base64LineReader reader = new Base64LineReader(data, 0, data.Length);
        StringBuilder builder = new StringBuilder();
        // Empty input gives one empty chunk with IsAtEnd already true, so the result is an empty
        // string with no separator.
        while (true)
        {
            builder.Append(reader.NextChunk());
            if (reader.IsAtEnd())
            {
                break;
            }

            builder.Append(separator);
        }

        return builder.ToString();
    }
}
