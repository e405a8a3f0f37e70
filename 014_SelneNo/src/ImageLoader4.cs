/*
 * Collects image streams in a list and gives each one an index. LoadImage wraps a byte array or
 * stream in a Base64StreamWriter, appends it, and returns a NamedOffset that carries the new
 * entry's index.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ImageLoader4
{
    private readonly List<Base64StreamWriter> loaders = new List<Base64StreamWriter>();

    public ImageLoader4()
    {
        // no-op
    }

    /// <summary>
    /// Returns the live list, not a copy, so callers see and can change the registered entries.
    /// </summary>
    public List<Base64StreamWriter> GetLoaders()
    {
        return loaders;
    }

    public ValueFormatter LoadImage(byte[] array)
    {
        if (array == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312989372));
        // The byte array is wrapped in a MemoryStream and then handled like any other stream.
        return LoadImage(new MemoryStream(array));
    }

    public ValueFormatter LoadImage(Stream stream)
    {
        if (stream == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312989363));

        int code = AddStream(stream);
        return new NamedOffset(StringDecoder.DecodeString(312989254), code);
    }

    private int AddStream(Stream stream)
    {
        GetLoaders().Add(new Base64StreamWriter(stream));
        // The index returned is the new entry's position in the list: the first stream gets 0, the
        // second 1, and so on.
        return GetLoaders().Count - 1;
    }
}
