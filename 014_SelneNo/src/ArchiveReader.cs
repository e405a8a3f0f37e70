/*
 * Wraps a stream as a read-only archive and answers path queries about its entries. The
 * constructor opens the archive only when ArchiveReader2 recognises the stream, and records that
 * in the open flag; otherwise the archive stays null. ContainsPath and GetEntry look up single
 * entries by normalised full name, ListChildNames lists names one level below a prefix, and
 * disposal releases the opened archive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;

internal sealed class ArchiveReader : DisposableObject
{
    private readonly ArchiveReader2 archive;

    private bool isArchiveOpen;

    public ArchiveReader(Stream stream)
    {
        if (ArchiveReader2.IsArchive(stream, false))
        {
            // Rewinds after detection so Open reads from the start, however far IsArchive moved
            // the position.
            stream.Position = 0L;
            this.archive = ArchiveReader2.Open(stream);
            this.SetArchiveOpen(true);
        }
    }

    public bool IsArchiveOpen()
    {
        return this.isArchiveOpen;
    }

    private void SetArchiveOpen(bool value)
    {
        this.isArchiveOpen = value;
    }

    public ArchiveEntry GetEntry(string path)
    {
        if (path == null || !this.ContainsPath(path))
        {
            return null;
        }

        return this.archive[path];
    }

    public bool ContainsPath(string path)
    {
        // Only the query gets backslashes turned into forward slashes; both sides are trimmed and
        // lower-cased, so "Doc\A.TXT " matches an entry named "doc/a.txt".
        path = path.Trim().ToLower();
        path = path.Replace('\\', '/');
        foreach (ArchiveEntry entry in this.archive.GetEntries())
        {
            if (path == entry.GetFullName().Trim().ToLower())
            {
                return true;
            }
        }

        return false;
    }

    public List<string> ListChildNames(string prefix, bool directories)
    {
        List<string> names = new List<string>();
        int prefixLength = prefix.Length;
        foreach (ArchiveEntry entry in this.archive.GetEntries())
        {
            if (entry == null || entry.GetFullName() == null)
            {
                continue;
            }

            string fullName = entry.GetFullName();
            if (fullName.IndexOf(prefix, StringComparison.Ordinal) != 0)
            {
                continue;
            }

            int separatorIndex = fullName.IndexOf(StringDecoder.DecodeString(312507021), prefixLength, StringComparison.Ordinal);
            // With directories false this keeps entries that have no separator after the prefix,
            // taking the whole remainder as the name; with it true it keeps only entries that have
            // one, cut just before it. Prefix matching is ordinal and case-sensitive.
            if ((separatorIndex <= 0 || directories) && !(separatorIndex < 0 & directories))
            {
                separatorIndex = separatorIndex < 0 ? fullName.Length : separatorIndex;
                string name = fullName.Substring(prefixLength, separatorIndex - prefixLength);
                if (names.IndexOf(name) < 0)
                {
                    names.Add(name);
                }
            }
        }

        return names;
    }

    protected override void ReleaseManagedResources()
    {
        if (this.archive != null)
        {
            this.archive.Dispose();
        }
    }
}
