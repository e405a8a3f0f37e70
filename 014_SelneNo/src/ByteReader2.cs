/*
 * Converts text or a TokenReader into bytes: text must be non-empty, and a reader yields an empty
 * array unless SkipMarker succeeds first, after which ByteCollector gathers the bytes.
 */
using System;

internal static class ByteReader2
{
    public static byte[] ReadAllBytes(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            throw new ArgumentException(StringDecoder.DecodeString(312696058));
        }

        return ReadAllBytes(new TokenReader(text));
    }

    public static byte[] ReadAllBytes(TokenReader reader)
    {
        if (reader == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312984451));
        }

        if (!SignatureChecks.SkipMarker(reader))
        {
            return new byte[0];
        }

        var decoded = ByteCollector.ReadAllBytes(reader);

        // Position advances by two after collecting, so the next read starts past that point.
        reader.Position += 2;

        return decoded;
    }
}
