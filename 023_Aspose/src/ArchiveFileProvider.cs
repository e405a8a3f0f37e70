/*
 * Loads an archive from a stream when Archive.d accepts it and serves its entries by path. Lookups
 * match names case-insensitively, ListDirectory returns the next path segment under a prefix, and
 * OpenEntryStream copies one entry into a new stream that the caller must dispose. IsDisposed
 * reports whether an archive was loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ArchiveFileProvider : DisposableBase
{
    /// <summary>
    /// Stays null unless the constructor loaded an archive.
    /// </summary>
    private readonly Archive tarArchive;
    private bool hasRoot;

    public ArchiveFileProvider(Stream imageData)
    {
        if (Archive.d(imageData, false))
        {
            // Rewinds so that Archive.loj reads from the start, wherever the check left the
            // position.
            imageData.Position = 0;
            this.tarArchive = Archive.loj(imageData);
            this.IsDisposed = true;
        }
    }

    public bool IsDisposed
    {
        get
        {
            return this.hasRoot;
        }

        private set
        {
            this.hasRoot = value;
        }
    }

    public ArchiveEntry GetEntry(string name)
    {
        if (name == null || !this.ContainsEntry(name))
        {
            return null;
        }

        return this.tarArchive.d(name);
    }

    public bool ContainsEntry(string name)
    {
        // A query of " Dir\A.PNG " becomes "dir/a.png"; entry paths are only trimmed and
        // lowercased, so an entry path containing backslashes never matches.
        name = name.Trim().ToLower();
        name = name.Replace('\\', '/');
        foreach (ArchiveEntry item in this.tarArchive.lnk())
        {
            if (name == item.ngg().Trim().ToLower())
            {
                return true;
            }
        }

        return false;
    }

    public List<string> ListDirectory(string mask, bool directories)
    {
        List<string> result = new List<string>();
        var length = mask.Length;
        foreach (ArchiveEntry item in this.tarArchive.lnk())
        {
            if (item != null && item.ngg() != null)
            {
                var path = item.ngg();
                // This is an ordinal prefix test, so every entry passes when the mask is empty.
                if (path.IndexOf(mask, StringComparison.Ordinal) != 0)
                {
                    continue;
                }

                var index = path.IndexOf(ResourceCache.Lookup(596737477), length, StringComparison.Ordinal);

                // File mode keeps paths with no separator after the prefix, while directory mode
                // keeps the segment before the first separator. For example, mask+"x"+sep+"y"
                // yields "x" only in directory mode, and mask+"z" yields "z" only in file mode.
                if (index <= 0 || directories)
                {
                    if (index < 0 && directories)
                    {
                        continue;
                    }

                    index = index < 0 ? path.Length : index;
                    var itemName = path.Substring(length, index - length);

                    // Each name is added once, however many entries share it.
                    if (result.IndexOf(itemName) < 0)
                    {
                        result.Add(itemName);
                    }
                }
            }
        }

        return result;
    }

    public Stream OpenEntryStream(string name)
    {
        ArchiveEntry itemArchive = this.tarArchive.d(name);
        Stream itemArchiveStream;
        // Entries below 209715200 bytes (200 × 1024 × 1024) go into a fixed-size MemoryStream over
        // an array of ngj() bytes; larger ones go into a TempFileStream2.
        if (itemArchive.ngj() < 209715200)
        {
            itemArchiveStream = new MemoryStream(Allocator.d(AllocationPolicy.Standard).aViFv<byte>(itemArchive.ngj()));
        }
        else
        {
            itemArchiveStream = new TempFileStream2();
        }

        try
        {
            itemArchive.v(itemArchiveStream);
        }
        catch
        {
            // Disposes the new stream before rethrowing, so a failure leaves nothing open.
            itemArchiveStream.Dispose();
            throw;
        }

        itemArchiveStream.Position = 0;
        return itemArchiveStream;
    }

    protected override void ReleaseManaged()
    {
        if (this.tarArchive != null)
        {
            this.tarArchive.Dispose();
        }
    }
}
