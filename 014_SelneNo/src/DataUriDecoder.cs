/*
 * Passes a data:image/ URI to ByteReader2.ReadAllBytes and returns null for other text; null or
 * empty input throws.
 */
using System;

internal static class DataUriDecoder
{
    public static byte[] DecodeDataUri(string uri)
    {
        if (string.IsNullOrEmpty(uri))
        {
            throw new ArgumentNullException("uri");
        }

        // check that is data urll
        if (!uri.StartsWith("data:image/"))
        {
            return null;
        }

        return ByteReader2.ReadAllBytes(uri);
    }
}
