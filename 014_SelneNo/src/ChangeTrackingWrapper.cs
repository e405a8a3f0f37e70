/*
 * Wraps a TrueTypeFont, forwarding its descriptive getters to the wrapped font, and keeps an IdSet
 * of glyph indices driven by an ObservableList. The list's handlers add or remove the glyph index
 * of the changed item, and SetValue empties the set. The set stays frozen except inside each
 * handler's try block. The constructor attaches the cmap table and glyph offsets of its own table
 * directory to this object so they can consult the set, and Find resolves only items present in
 * the list.
 */
using System;

internal sealed partial class ChangeTrackingWrapper : TrueTypeFont, IDualCollection, IReportBuilder, IObserver, IValueSetter, IChangeListener
{
    private TrueTypeFont source;

    private ObservableList items;

    private IdSet cacheIndex;

    private bool sourceAssigned = false;

    private object syncRoot = new object();

    /// <summary>
    /// The cmap table must be a CompressedRecordStore and the glyph offsets a LazyOffsetTable, or
    /// the casts throw InvalidCastException; cacheIndex exists before they are attached because the
    /// record store reads it.
    /// </summary>
    internal ChangeTrackingWrapper(TrueTypeFont a):base(a.GetFont(),FontFile.CopyContext(a.GetTableDirectory()))
    {
        this.SetSource(a);
        this.items = new ObservableList();
        this.items.ItemAddedHandlers.Add(this);
        this.items.bymi.Add(this);
        this.items.ClearedHandlers.Add(this);
        this.cacheIndex = new IdSet();
        this.cacheIndex.Freeze();
        ((CompressedRecordStore)this.GetTableDirectory().GetCmapTable()).SetOwningCache(this);
        ((LazyOffsetTable)this.GetTableDirectory().GetGlyphOffsets()).Attach(this);
    }

    /// <inheritdoc/>
    public override string GetFooter()
    {
        return source.GetFooter();
    }

    /// <inheritdoc/>
    public override string GetTitle()
    {
        return source.GetTitle();
    }

    /// <inheritdoc/>
    public override FontFlags GetBody()
    {
        return source.GetBody();
    }

    /// <inheritdoc/>
    public override string GetHeader()
    {
        return source.GetHeader();
    }

    /// <inheritdoc/>
    public override LocaleTable GetLeftMargin()
    {
        return source.GetLeftMargin();
    }

    /// <inheritdoc/>
    public override IHandleTable GetCreator()
    {
        return source.GetCreator();
    }

    /// <inheritdoc/>
    public ObservableList GetFirst()
    {
        return items;
    }

    internal IdSet GetCacheIndex()
    {
        return cacheIndex;
    }

    /// <inheritdoc/>
    public DocumentBase GetSecond()
    {
        return this.GetWrappedSource();
    }

    /// <summary>
    /// Items not in the list give null without running the base lookup.
    /// </summary>
    public override Drawable Find(ValueObjectBase a)
    {
        return (this.GetFirst().ContainsItem(a)) ? base.Find(a) : null;
    }

    internal void SetSource(TrueTypeFont a)
    {
        this.source = a;
        this.sourceAssigned = true;
    }

    /// <inheritdoc/>
    void IValueSetter.SetValue(object a)
    {
        try
        {
            this.cacheIndex.Unfreeze();
            this.cacheIndex.Clear();
        }
        finally
        {
            this.cacheIndex.Freeze();
        }
    }

    /// <inheritdoc/>
    void IChangeListener.atba(object a, ChangeArgs b)
    {
        // finally refreezes the set even when the glyph lookup or the removal throws.
        try
        {
            this.cacheIndex.Unfreeze();
            this.cacheIndex.Remove((int)this.GetGlyphIndex(b.azbz));
        }
        finally
        {
            this.cacheIndex.Freeze();
        }
    }

    /// <inheritdoc/>
    void IObserver.OnChanged(object a, ChangeArgs b)
    {
        try
        {
            this.cacheIndex.Unfreeze();
            this.cacheIndex.AddId((int)this.GetGlyphIndex(b.azbz));
        }
        finally
        {
            this.cacheIndex.Freeze();
        }
    }
}
