/*
 * Opens an archive index over a stream when ArchiveIndex2.d accepts the stream, then answers path
 * lookups, child listings and entry reads against that index. The constructor is the only place
 * the index is built. When the check fails, the index stays null and IsReady reports false.
 * OpenEntry returns a new stream positioned at 0, which the caller owns, and ReleaseResources
 * disposes the index.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class ArchiveFile : StreamBase
{
    private readonly ArchiveIndex2 index;
    private bool isReady;

    public ArchiveFile(Stream stream)
    {
        if (ArchiveIndex2.d(stream, false))
        {
            // The stream is rewound after the check so that ArchiveIndex2.nym reads from the
            // start, whatever position the check left.
            stream.Position = 0;
            index = ArchiveIndex2.nym(stream);
            this.SetReady(true);
        }
    }

    public bool IsReady()
    {
        return this.isReady;
    }

    private void SetReady(bool value)
    {
        this.isReady = value;
    }

    public ArchiveEntry FindEntry(string path)
    {
        // Matching goes through ContainsPath first, so a null or unmatched path returns null
        // without calling index.d.
        if (path == null || !ContainsPath(path))
        {
            return null;
        }

        return index.d(path);
    }

    public bool ContainsPath(string path)
    {
        // Only the argument has backslashes turned into forward slashes. Each jzk() value is just
        // trimmed and lowercased, so the match ignores case and surrounding spaces.
        path = path.Trim().ToLower();
        path = path.Replace('\\', '/');
        foreach (ArchiveEntry entry in index.nxn())
        {
            if (path == entry.jzk().Trim().ToLower())
            {
                return true;
            }
        }

        return false;
    }

    public List<string> ListDirectory(string directory, bool directories)
    {
        int separatorIndex;
        string name;
        List<string> result = new List<string>();
        int prefixLength = directory.Length;
        foreach (ArchiveEntry entry in index.nxn())
        {
            if (entry != null && entry.jzk() != null)
            {
                name = entry.jzk();
                if (name.IndexOf(directory, System.StringComparison.Ordinal) == 0)
                {
                    separatorIndex = name.IndexOf(ResourceStrings.GetString(-1405648651), prefixLength, System.StringComparison.Ordinal);
                    // With directories false, only names with no separator after the prefix pass,
                    // and the rest of the name is the child. With directories true, only names
                    // with a separator pass, and the text between prefix and separator is the
                    // child. For prefix P, P+x+separator+y yields x and P+z yields z.
                    if (separatorIndex <= 0 || directories)
                    {
                        if (!(separatorIndex < 0 & directories))
                        {
                            separatorIndex = separatorIndex < 0 ? name.Length : separatorIndex;
                            string child = name.Substring(prefixLength, separatorIndex - prefixLength);
                            // Several entries under one child give the same text, and only the
                            // first is kept.
                            if (result.IndexOf(child) < 0)
                            {
                                result.Add(child);
                            }
                        }
                    }
                }
            }
        }

        return result;
    }

    public Stream OpenEntry(string path)
    {
        ArchiveEntry entry = index.d(path);
        Stream stream;
        // Entries whose jzn() is below 209715200 get a MemoryStream built over an allocated byte
        // array; larger ones get a LargeFileStream.
        if (entry.jzn() < 209715200L)
        {
            stream = new MemoryStream(AllocationFactory.Create(AllocationMode.Standard).VViFv<byte>(entry.jzn()));
        }
        else
        {
            stream = new LargeFileStream();
        }

        // If entry.v throws, the new stream is disposed and the exception rethrown, so no
        // half-filled stream escapes. On success the stream is rewound so the caller reads from
        // the start.
        try
        {
            entry.v(stream);
        }
        catch
        {
            stream.Dispose();
            throw;
        }

        stream.Position = 0;
        return stream;
    }

    protected override void ReleaseResources()
    {
        // index is null when the constructor check failed.
        if (index != null)
        {
            index.Dispose();
        }
    }
}
