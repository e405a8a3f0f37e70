/*
 * A named tree of in-memory streams and nested directories, with a class id Guid attached to each
 * directory. Entries are kept sorted by a LengthThenCaseInsensitiveComparer, which decides both
 * key order and which names count as duplicates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

[ComVisible(false)]
internal sealed partial class StorageDirectory : SortedList<string, object>
{
    public StorageDirectory()
        : this(Guid.Empty)
    {
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Guid clsid = Guid.Empty;

    public StorageDirectory(Guid clsid)
        : base(new LengthThenCaseInsensitiveComparer())
    {
        this.clsid = clsid;
    }

    public void AddStream(string name, MemoryStream stream)
    {
        // SortedList.Add throws ArgumentException when the comparer finds an equal existing name,
        // and it does the same for AddStorage.
        Add(name, stream);
    }

    public void AddStorage(string name, StorageDirectory storage)
    {
        Add(name, storage);
    }

    public string GetNameAt(int index)
    {
        // Indexes follow the comparer's sorted order, not insertion order; an out-of-range index
        // throws ArgumentOutOfRangeException.
        return Keys[index];
    }

    public object GetValueAt(int index)
    {
        return Values[index];
    }

    public MemoryStream GetStream(string name)
    {
        MemoryStream stream = FindStream(name);
        if (stream == null)
        {
            // A null from FindStream becomes an InvalidOperationException that carries the
            // requested name.
            throw new InvalidOperationException(string.Format(StringTable2.Lookup(-2076746937), name));
        }

        return stream;
    }

    public StorageDirectory GetStorage(string name)
    {
        StorageDirectory storage = FindStorage(name);
        if (storage == null)
        {
            throw new InvalidOperationException(string.Format(StringTable2.Lookup(-2076746864), name));
        }

        return storage;
    }

    public Guid GetClsid()
    {
        return clsid;
    }

    public void SetClsid(Guid clsid)
    {
        this.clsid = clsid;
    }
}
