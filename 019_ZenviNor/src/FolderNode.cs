/*
 * Holds one element collection built on the given store and serves streams from it. Each stream
 * getter walks the entries in collection order and returns the stream of the first entry whose
 * GetBlocks value matches the wanted ContentKind, or null if none matches. One visit adds this
 * node and then registers each entry not yet loaded; the other registers the whole collection, but
 * only if ReadChildren agrees.
 */
using System.IO;

/// <summary>
/// Package node that holds content entries and exposes their primary and secondary streams.
/// </summary>
internal sealed class FolderNode : IPackageReader
{
    #region Fields & Properties intern

    private readonly IFontFaceList _entries;

    #endregion

    #region Constructors intern

    internal FolderNode(IStreamStore store)
    {
        _entries = new ElementCollection(store);
    }

    #endregion

    #region Methods intern

    public bool HasContent()
    {
        return _entries.IsReadOnly2();
    }

    public Stream GetPrimaryStream()
    {
        foreach (IDocumentContainer entry in _entries)
        {
            if (entry.GetBlocks() != ContentKind.Primary)
                continue;

            return entry.GetStream();
        }

        return null;
    }

    public Stream GetSecondaryStream()
    {
        foreach (IDocumentContainer entry in _entries)
        {
            if (entry.GetBlocks() != ContentKind.Secondary)
                continue;

            return entry.GetStream();
        }

        return null;
    }

    public IFontFaceList GetEntries()
    {
        return _entries;
    }

    public void Apply(IVisitor5 visitor)
    {
        if (visitor == null)
            return;

        visitor.Add(this);
        foreach (IDocumentContainer entry in _entries)
        {
            // Loaded entries are skipped. The rest get the same visitor, which must also implement
            // IEntityVisitor3, or the cast throws InvalidCastException.
            if (entry.GetIsLoaded())
                continue;

            entry.Register((IEntityVisitor3)visitor);
        }
    }

    public void Apply(IEntityVisitor2 visitor)
    {
        if (visitor == null)
            return;

        // If ReadChildren returns false, the walk stops and no entries are registered.
        if (!visitor.ReadChildren((IPackageReader)this))
            return;

        _entries.Register((IVisitor2)visitor);
    }

    protected void AddEntry(ContentEntry entry)
    {
        _entries.Add((IDocumentContainer)entry);
    }

    #endregion
}
