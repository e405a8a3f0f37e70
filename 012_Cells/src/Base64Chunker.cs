/*
 * Base64-encodes a byte range once and hands the text out in pieces of at most 76 characters, and
 * EncodeLines drives NextChunk and IsAtEnd to join those pieces with a separator the caller
 * chooses.
 */
using System;
using System.Text;

internal sealed class Base64Chunker
{
    private readonly string encoded;

    private int position;

    public Base64Chunker(byte[] data, int offset, int length)
    {
        encoded = Convert.ToBase64String(data, offset, length);
    }

    public string NextChunk()
    {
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
        Base64Chunker chunker = new Base64Chunker(data, 0, data.Length);
        StringBuilder builder = new StringBuilder();
        // The chunk is appended before the end check, so the separator falls only between chunks.
        // For example, 100 bytes become 136 characters, written as 76, the separator, then 60.
        // Empty data yields an empty string.
        while (true)
        {
            builder.Append(chunker.NextChunk());
            if (chunker.IsAtEnd())
            {
                break;
            }
            builder.Append(separator);
        }
        return builder.ToString();
    }
}
