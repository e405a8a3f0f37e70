/*
 * Gives a lazily built, case-insensitive view of the entries of a container whose subclass
 * supplies the listing, the raw entry streams and the cleanup. The first call to GetItems,
 * FindItem or GetItemStream runs LoadItems once and indexes the result by upper-cased path. Later
 * calls reuse both the list and the index. GetItemStream copies an entry fully into memory and
 * turns read failures or size mismatches into InvalidPasswordException. Dispose hands cleanup to
 * ReleaseResources(true).
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;

internal abstract class ArchiveReader : System.IDisposable, IContainerStream
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.Dictionary<string, GalnoRas.Parser.Data.ContainerItem> itemsByPath;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private System.Collections.Generic.IList<GalnoRas.Parser.Data.ContainerItem> items;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ContainerContext context;
    protected abstract System.Collections.Generic.IList<GalnoRas.Parser.Data.ContainerItem> LoadItems();
    protected abstract System.IO.Stream OpenEntryStream(string path);
    protected abstract void ReleaseResources(bool disposing);
    protected ArchiveReader(ContainerContext context)
    {
        this.SetContext(context);
        this.items = null;
        this.itemsByPath = new System.Collections.Generic.Dictionary<string, GalnoRas.Parser.Data.ContainerItem>();
    }
    public System.Collections.Generic.IEnumerable<GalnoRas.Parser.Data.ContainerItem> GetItems()
    {
        this.EnsureItemsLoaded();
        return this.items;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public ContainerContext GetContext()
    {
        return this.context;
    }
    private void SetContext(ContainerContext value)
    {
        this.context = value;
    }
    public void Dispose()
    {
        System.GC.SuppressFinalize(this);
        this.ReleaseResources(true);
    }
    public System.IO.Stream GetItemStream(GalnoRas.Parser.Data.ContainerItem item)
    {
        var key = null as string;
        this.EnsureItemsLoaded();
        var result = new System.IO.MemoryStream();
        try
        {
            // The same upper-cased path is the key both for OpenEntryStream and for the size
            // lookup in itemsByPath.
            var upperPath = item.FilePath.ToUpperInvariant();
            key = upperPath;
            using (var entryStream = this.OpenEntryStream(key))
            {
                AreaFilter.CopyStream(entryStream, result);
                // A declared size of zero or less skips the check; for example, Size 100 with 96
                // bytes copied is reported as a wrong password.
                if (this.itemsByPath[key].Size > 0L && result.Length != this.itemsByPath[key].Size)
                {
                    throw new GalnoRas.Parser.Exceptions.InvalidPasswordException();
                }
            }
        }
        catch (System.IO.InvalidDataException)
        {
            // Corrupt data and null-argument failures while opening or copying the entry are both
            // reported as a wrong password.
            throw new GalnoRas.Parser.Exceptions.InvalidPasswordException();
        }
        catch (System.ArgumentNullException)
        {
            throw new GalnoRas.Parser.Exceptions.InvalidPasswordException();
        }
        // Rewinds so the caller reads from the first copied byte.
        result.Position = 0L;
        return result;
    }
    public GalnoRas.Parser.Data.ContainerItem FindItem(string path)
    {
        this.EnsureItemsLoaded();
        // The lookup key is upper-cased and then passed through AreaFilter.NormalizePath; a miss
        // returns null rather than throwing.
        var key = AreaFilter.NormalizePath(path.ToUpperInvariant());
        if (!this.itemsByPath.ContainsKey(key))
        {
            return null;
        }
        return this.itemsByPath[key];
    }
    private void EnsureItemsLoaded()
    {
        if (this.items != null)
        {
            return;
        }
        this.items = this.LoadItems();
        // Clearing keeps the index in step with the list that was just loaded.
        this.itemsByPath.Clear();
        foreach (GalnoRas.Parser.Data.ContainerItem item in this.items)
        {
            var key = item.FilePath.ToUpperInvariant();
            this.itemsByPath[key] = item;
        }
    }
}
