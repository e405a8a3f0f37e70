/*
 * Encodes a byte range to Base64 once and hands it out in pieces of at most 76 characters.
 * EncodeLines joins the pieces with a separator and adds none after the last one.
 */
using System;
using System.Text;

internal sealed class Base64LineEncoder
{
    private readonly string encoded;
    private int position;

    public Base64LineEncoder(byte[] data, int offset, int length)
    {
        encoded = Convert.ToBase64String(data, offset, length);
    }

    public string ReadChunk()
    {
        // Example: 100 bytes give 136 characters, read as 76 and then 60. Empty input gives one
        // empty chunk, so EncodeLines returns "".
        int length = Math.Min(76, encoded.Length - position);
        string chunk = encoded.Substring(position, length);
        position += length;
        return chunk;
    }

    public bool IsAtEnd()
    {
        return position >= encoded.Length;
    }

    public static string EncodeLines(byte[] data, string separator)
    {
        Base64LineEncoder encoder = new Base64LineEncoder(data, 0, data.Length);
        StringBuilder builder = new StringBuilder();
        while (true)
        {
            builder.Append(encoder.ReadChunk());
            if (encoder.IsAtEnd())
            {
                break;
            }
            builder.Append(separator);
        }
        return builder.ToString();
    }
}
