/*
 * Keeps named streams and nested storages in one sorted map ordered by StringLengthComparer and
 * tagged with a Guid id. A tree of storages can be built this way, walked by index and looked up
 * by name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

[ComVisible(false)]
internal sealed partial class EmbeddedStorage : SortedList<string, object>
{

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Guid id = Guid.Empty;

    public EmbeddedStorage(Guid id) : base(new StringLengthComparer())
    {
        this.id = id;
    }

    public void AddStream(string name, MemoryStream stream)
    {
        // SortedList.Add throws ArgumentException for a name already present, whether that name
        // holds a stream or a storage.
        Add(name, stream);
    }

    public void AddStorage(string name, EmbeddedStorage storage)
    {
        Add(name, storage);
    }

    /// <summary>
    /// Indexes follow the comparer's sorted order, so an entry's position can shift when another
    /// entry is added.
    /// </summary>
    public string GetNameAt(int index)
    {
        IList<string> keys = Keys;
        return keys[index];
    }

    public object GetValueAt(int index)
    {
        IList<object> values = Values;
        return values[index];
    }

    public MemoryStream GetStream(string name)
    {
        MemoryStream stream = FindStream(name);
        if (stream == null)
        {
            throw new InvalidOperationException(string.Format("Cannot find stream '{0}' in the storage.", name));
        }
        return stream;
    }

    public EmbeddedStorage GetStorage(string name)
    {
        EmbeddedStorage storage = FindStorage(name);
        if (storage == null)
        {
            throw new InvalidOperationException(string.Format("Cannot find storage '{0}'.", name));
        }
        return storage;
    }

    public Guid GetId()
    {
        return id;
    }

    public void SetId(Guid id)
    {
        this.id = id;
    }
}
