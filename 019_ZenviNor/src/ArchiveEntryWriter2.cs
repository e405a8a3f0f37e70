/*
 * Serves one named XmlPart from a stream store through a StreamContent writer. WriteFilter writes
 * the part in its filter role and returns true while the writer is not ready. ResolveStreams
 * writes the part as a chunk and stores its stream in the dictionary under the part's element
 * name.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ArchiveEntryWriter2 : IStreamResolver2
{
    private IStreamWriter2 writer;
    private IFilterable filterable;
    private ByteChunk chunk;

    internal ArchiveEntryWriter2(string name, IStreamStore store)
    {
        writer = new StreamContent();
        XmlPart part = new XmlPart(name, store);
        filterable = part;
        chunk = part;
    }

    public IStreamWriter2 GetSource()
    {
        return writer;
    }

    public bool WriteFilter()
    {
        writer.Write(filterable);
        return !writer.IsReady();
    }

    public Dictionary<string, Stream> ResolveStreams(Dictionary<string, Stream> streams)
    {
        writer.Write(chunk);
        Stream stream = chunk.ToStream();
        if (stream == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923394706));
        }

        string name = chunk.GetElementName();
        // A stream already stored under the same name is closed and disposed before it is
        // replaced.
        if (streams.ContainsKey(name))
        {
            streams[name].Close();
            streams[name].Dispose();
        }

        streams[name] = stream;
        return streams;
    }
}
