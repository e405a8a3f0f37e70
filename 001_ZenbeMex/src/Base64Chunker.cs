/*
 * Encodes a byte range to Base64 once, then hands the text out in slices of at most 76 characters.
 * ToWrappedBase64 joins those slices with the given line break and adds one more break at the end.
 */
using System;
using System.Text;

internal sealed class Base64Chunker
{
    private readonly string base64;

    private int position;

    public Base64Chunker(byte[] data, int offset, int length)
    {
        base64 = Convert.ToBase64String(data, offset, length);
    }

    public string NextChunk()
    {
        int length = Math.Min(76, base64.Length - position);
        string chunk = base64.Substring(position, length);
        position += length;
        return chunk;
    }

    public bool IsAtEnd()
    {
        return position >= base64.Length;
    }

    public static string ToWrappedBase64(byte[] data, string lineBreak)
    {
        Base64Chunker chunker = new Base64Chunker(data, 0, data.Length);
        StringBuilder stringBuilder = new StringBuilder();
        while (true)
        {
            stringBuilder.Append(chunker.NextChunk());
            if (chunker.IsAtEnd())
            {
                break;
            }
            stringBuilder.Append(lineBreak);
        }
        // Empty data still yields one empty chunk before IsAtEnd turns true, so the result is just
        // a single line break.
        stringBuilder.Append(lineBreak);
        return stringBuilder.ToString();
    }
}
