/*
 * Declares a public resource contract offering a stream, raw bytes, size, name, MIME type and an
 * embedded flag. An internal collection counts and enumerates those resources.
 */
using System.Numerics;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public interface IEmbeddedResource
{
    Stream OpenStream();

    int GetSize();

    string GetName2();

    string GetMimeType();

    byte[] GetData();

    bool IsEmbedded { get; }
}

internal interface IResourceCollection
{
    int GetCount();

    IEnumerable<IEmbeddedResource> GetResources();
}
