/*
 * Reads named entries from an archive index. The index is loaded from the stream only when
 * ArchiveIndex.d accepts it, and IsLoaded reports whether that happened. The lookup methods
 * compare names from _index.nqf(). OpenEntry copies one entry into a new stream that the caller
 * must dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class PackageReader : DisposableBase
{
    private readonly ArchiveIndex _index;
    private bool _isLoaded;

    public PackageReader(System.IO.Stream stream)
    {
        if (ArchiveIndex.d(stream, false))
        {
            // The stream is rewound so the index is read from the start, whatever position the
            // check left it at.
            stream.Position = 0;
            _index = ArchiveIndex.nre(stream);
            SetLoaded(true);
        }
    }

    public bool IsLoaded()
    {
        return _isLoaded;
    }

    void SetLoaded(bool loaded)
    {
        _isLoaded = loaded;
    }

    public ArchiveEntry GetEntry(System.String name)
    {
        if (name == null || !ContainsEntry(name))
        {
            return null;
        }

        // The lookup passes the name as given, not the trimmed, lowercased form that ContainsEntry
        // matched.
        return _index.d(name);
    }

    public bool ContainsEntry(System.String name)
    {
        // Only the query has backslashes turned into slashes. Entry names are only trimmed and
        // lowercased, which makes the match case-insensitive.
        name = name.Trim().ToLower();
        name = name.Replace('\\', '/');
        foreach (ArchiveEntry entry in _index.nqf())
        {
            if (name == entry.mtn().Trim().ToLower())
            {
                return true;
            }
        }

        return false;
    }

    public System.Collections.Generic.List<System.String> ListChildren(System.String path, System.Boolean directories)
    {
        int separatorIndex;
        System.String entryName;
        System.Collections.Generic.List<System.String> result = new System.Collections.Generic.List<System.String>();
        int prefixLength = path.Length;

        foreach (ArchiveEntry entry in _index.nqf())
        {
            if (entry != null && entry.mtn() != null)
            {
                entryName = entry.mtn();
                if (entryName.IndexOf(path, StringComparison.Ordinal) == 0)
                {
                    separatorIndex = entryName.IndexOf(StringTable.d(2013332986), prefixLength, StringComparison.Ordinal);
                    // With directories true, only entries that have the separator after the prefix
                    // count. With false, only entries without it count. For path p, an entry
                    // p+x+separator+y yields x, and an entry p+z yields z.
                    if (separatorIndex <= 0 || directories)
                    {
                        if (separatorIndex < 0 & directories)
                        {
                            continue;
                        }

                        separatorIndex = separatorIndex < 0 ? entryName.Length : separatorIndex;
                        System.String child = entryName.Substring(prefixLength, separatorIndex - prefixLength);
                        // The linear search keeps each child once, in first-seen order.
                        if (result.IndexOf(child) < 0)
                        {
                            result.Add(child);
                        }
                    }
                }
            }
        }

        return result;
    }

    public System.IO.Stream OpenEntry(System.String name)
    {
        ArchiveEntry entry = _index.d(name);
        System.IO.Stream stream;
        // Entries with an entry.mtq() below 209715200 get a MemoryStream over a buffer requested
        // at that size. Larger entries get a ChunkedStream.
        if (entry.mtq() < 209715200L)
        {
            stream = new System.IO.MemoryStream(ComputeEngine.d(AllocationMode.Standard).tdiFv<System.Byte>(entry.mtq()));
        }
        else
        {
            stream = new ChunkedStream();
        }

        try
        {
            entry.v(stream);
        }
        catch
        {
            stream.Dispose();
            throw;
        }

        // The stream is rewound so the caller reads from the first byte. On failure it is disposed
        // before the exception propagates.
        stream.Position = 0;
        return stream;
    }

    protected override void yEiFd()
    {
        if (_index != null)
        {
            _index.Dispose();
        }
    }
}
