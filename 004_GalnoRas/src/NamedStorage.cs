/*
 * A named tree node that pairs a class Guid with a sorted name table, ordered by
 * StringLengthComparer. Each value is either a StreamEntry or a nested NamedStorage, which allows
 * nesting. Adding a name that is already present throws, as SortedList.Add does for a duplicate
 * key.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

[ComVisible(false)]
internal sealed partial class NamedStorage : SortedList<string, object>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Guid classId = Guid.Empty;

    public NamedStorage(Guid classId)
        : base(new StringLengthComparer())
    {
        this.classId = classId;
    }

    public void AddStream(string name, StreamEntry stream)
    {
        this.Add(name, stream);
    }

    public void AddStorage(string name, NamedStorage storage)
    {
        this.Add(name, storage);
    }

    public StreamEntry GetStream(string name)
    {
        // The lookup result is cast with as. A missing name, or a name holding the other kind of
        // entry, yields null and therefore the InvalidOperationException.
        StreamEntry stream = bcpj(name) as StreamEntry;

        if (stream == null)
        {
            throw new InvalidOperationException(string.Format(
                "Cannot find stream '{0}' in the storage.",
                name));
        }

        return stream;
    }

    public NamedStorage GetStorage(string name)
    {
        NamedStorage storage = bcpl(name) as NamedStorage;

        if (storage == null)
        {
            throw new InvalidOperationException(string.Format(
                "Cannot find storage '{0}'.",
                name));
        }

        return storage;
    }

    public Guid ClassId()
    {
        return this.classId;
    }

    public void ClassId(Guid value)
    {
        this.classId = value;
    }
}
