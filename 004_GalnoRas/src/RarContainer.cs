using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using Aspose.Zip.Rar;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;

/// <summary>
/// Represents RAR container
/// </summary>
internal sealed class RarContainer : ArchiveReader
{
    #region Fields

    // ========================================================================

    /// <summary>
    /// Container instance
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private RarArchive _container;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string _pwd;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Dictionary<string, RarArchiveEntry> _items;
    #endregion

    /// <summary>
    /// Opens the RAR container from the stream.
    /// </summary>
    /// <param name="stream">Input stream</param>
    /// <param name="options">Load options</param>
    /// <param name="context">Container context</param>
    public RarContainer(Stream stream, LoadOptions options, ContainerContext context) : base(context)
    {
        // Null options means no password.
        _pwd = options?.Password;
        _items = new Dictionary<string, RarArchiveEntry>();

        // The archive is read from the start, wherever the caller left the stream.
        stream.Position = 0;

        var rarStream = PassThroughStreams.ReturnStream(stream);

        _container = new RarArchive(rarStream, null);

        LazySingleton<SampleWriter>.GetInstance().ProcessString<RarArchive>(_container, true, "");
    }

    #region Public methods

    /// <summary>
    /// Check whether Rar container is encrypted
    /// </summary>
    /// <param name="stream">Input stream</param>
    /// <returns>True if the first entry of the Rar container is encrypted, otherwise False</returns>
    public static bool IsPasswordProtected(Stream stream)
    {
        // Only an IOException is treated as "not encrypted". Other exceptions reach the caller.
        try
        {
            stream.Position = 0;
            // Only the first entry is checked, and an empty archive counts as not encrypted.
            using (RarArchive container = new RarArchive(PassThroughStreams.ReturnStream(stream), null))
                return container.Entries.Count > 0 && container.Entries[0] is RarArchiveEntryEncrypted;
        }
        catch (IOException)
        {
            return false;
        }
    }

    #endregion

    #region Overrided methods

    /// <summary>
    /// Closes the container.
    /// When overridden in a derived class, closes underlying container.
    /// </summary>
    protected override void ReleaseResources(bool disposing)
    {
        // The archive is released only on explicit disposal. Setting the field to null makes
        // repeated calls do nothing.
        if (disposing && _container != null)
        {
            _container.Dispose();
            _container = null;
        }
    }
    /// <summary>
    /// Gets a collection of the container items.
    /// When overridden in a derived class, extracts information about items of a container.
    /// </summary>
    /// <returns>
    /// Returns a list of the container items.
    /// </returns>
    protected override IList<ContainerItem> LoadItems()
    {
        var items = new List<ContainerItem>();

        // Cleared so that a second load does not keep entries from the first.
        _items.Clear();

        foreach (RarArchiveEntry item in _container.Entries)
        {
            // Directories are not listed as items.
            if (item.IsDirectory)
                continue;

            var metadata = new List<MetadataItem>();
            // Entries whose date part is DateTime.MinValue get no date metadata.
            if (item.ModificationTime.Date != DateTime.MinValue)
                metadata.Add(new MetadataItem("date", item.ModificationTime.ToString(CultureInfo.CurrentCulture)));

            // UncompressedSize is unsigned, so it is clamped before the cast to keep it from
            // turning negative. For example, 2^64-1 becomes 9,223,372,036,854,775,807.
            var officeItem = new ContainerItem(this, item.Name, (long)Math.Min((ulong)long.MaxValue, item.UncompressedSize), metadata);
            items.Add(officeItem);

            //  hash entries
            var key = officeItem.FilePath.ToUpperInvariant();
            // The key is the upper-invariant path, so lookups ignore case. With duplicate paths,
            // the last entry wins.
            _items[key] = item;
        }

        return new ReadOnlyCollection<ContainerItem>(items);
    }

    #endregion
}
