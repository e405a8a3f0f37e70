/*
 * A sorted, name-keyed collection ordered by LengthThenOrdinalComparer, whose values are
 * MemoryStream contents or nested ResourceFolder instances, with a Guid identifier carried
 * alongside. Streams are set by name and replace any earlier entry, while folders go through Add,
 * so a duplicate folder name throws. Lookups give null for a missing name, and the OrThrow
 * variants turn that into InvalidOperationException.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;

internal sealed class ResourceFolder : SortedList
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Guid identifier;

    public ResourceFolder(Guid id)
      : base((IComparer) new LengthThenOrdinalComparer())
    {
        this.identifier = id;
    }

    public void SetStream(string name, MemoryStream stream)
    {
        // A null or empty name stores nothing and raises no error.
        if (string.IsNullOrEmpty(name))
            return;
        base[(object) name] = (object) stream;
    }

    public void AddFolder(string name, ResourceFolder folder)
    {
        base.Add((object) name, (object) folder);
    }

    public MemoryStream GetStream(string name)
    {
        // Each fetch rewinds the stream to position 0 so reading starts at the beginning. A name
        // that holds a folder yields null.
        MemoryStream stream = this[(object) name] as MemoryStream;
        if (stream != null)
            stream.Position = 0L;
        return stream;
    }

    public MemoryStream GetStreamOrThrow(string name)
    {
        MemoryStream stream = this.GetStream(name);
        if (stream == null)
            throw new InvalidOperationException(StringPool.Lookup(-188223504) + name + StringPool.Lookup(-188223531));
        return stream;
    }

    public ResourceFolder GetFolder(string name)
    {
        // This is a direct cast, so a name holding a stream throws InvalidCastException, while a
        // missing name gives null.
        return (ResourceFolder) this[(object) name];
    }

    public ResourceFolder GetFolderOrThrow(string name)
    {
        ResourceFolder folder = this.GetFolder(name);
        if (folder == null)
            throw new InvalidOperationException(StringPool.Lookup(-188223571) + name + StringPool.Lookup(-187857809));
        return folder;
    }

    public Guid Identifier()
    {
        return this.identifier;
    }

    public void SetIdentifier(Guid id)
    {
        this.identifier = id;
    }
}
