/*
 * Holds the mutable state of a block source: settings, format, position, margins, layout, cursor,
 * a locked flag, named items, a pending item, a dirty flag, a pending index and a counter, each
 * behind a getter/setter pair. BuildPair and ApplyPair copy format and position out and back in as
 * one PositionPair. Reset returns most fields to their starting values for a new index.
 */
using ZenbeMex;

internal sealed partial class BlockSource
{
    private PageLayout2 settings;
    private ServiceHub format;
    private PositionValue position;
    private SeriesHolder margins;
    private GraphicsState2 layout;
    /// <summary>
    /// This is the only field set once; Reset leaves it alone.
    /// </summary>
    private readonly System.IServiceProvider serviceProvider;
    /// <summary>
    /// The constructor does not set the cursor, and Reset does not clear it, so it keeps its value
    /// across resets.
    /// </summary>
    private DocumentProperties3 cursor;
    private bool locked;
    /// <summary>
    /// This is neither created by the constructor nor cleared by Reset, so it stays null until
    /// SetNamedItems is called and then survives resets.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, CultureCode> namedItems;
    private CultureCode? pendingItem;
    private bool dirty;
    private int? pendingIndex;
    private int counter;

    public BlockSource(System.IServiceProvider provider)
    {
        serviceProvider = provider;
        // Position starts at index 0; every other field keeps its default (null, false or 0) until
        // it is set.
        SetPosition(new PositionValue(0));
    }

    internal PageLayout2 GetSettings()
    {
        return settings;
    }

    internal void SetSettings(PageLayout2 value)
    {
        settings = value;
    }

    internal ServiceHub GetFormat()
    {
        return format;
    }

    internal void SetFormat(ServiceHub value)
    {
        format = value;
    }

    internal PositionValue GetPosition()
    {
        return position;
    }

    internal void SetPosition(PositionValue value)
    {
        position = value;
    }

    internal SeriesHolder GetMargins()
    {
        return margins;
    }

    internal void SetMargins(SeriesHolder value)
    {
        margins = value;
    }

    internal GraphicsState2 GetLayout()
    {
        return layout;
    }

    internal void SetLayout(GraphicsState2 value)
    {
        layout = value;
    }

    internal System.IServiceProvider ServiceProvider()
    {
        return serviceProvider;
    }

    internal DocumentProperties3 GetCursor()
    {
        return cursor;
    }

    internal void SetCursor(DocumentProperties3 value)
    {
        cursor = value;
    }

    internal bool IsLocked()
    {
        return locked;
    }

    internal void SetLocked(bool value)
    {
        locked = value;
    }

    internal System.Collections.Generic.Dictionary<string, CultureCode> NamedItems()
    {
        return namedItems;
    }

    internal void SetNamedItems(System.Collections.Generic.Dictionary<string, CultureCode> value)
    {
        namedItems = value;
    }

    internal CultureCode? PendingItem()
    {
        return pendingItem;
    }

    /// <summary>
    /// This overload of SetPendingIndex sets pendingItem, not pendingIndex. The compiler picks
    /// between it and the int? overload by the argument's type.
    /// </summary>
    internal void SetPendingIndex(CultureCode? value)
    {
        pendingItem = value;
    }

    internal bool IsDirty()
    {
        return dirty;
    }

    internal void SetDirty(bool value)
    {
        dirty = value;
    }

    internal int? PendingIndex()
    {
        return pendingIndex;
    }

    /// <summary>
    /// A bare null argument would be ambiguous between the two SetPendingIndex overloads, so
    /// callers pass a typed value such as default(int?).
    /// </summary>
    internal void SetPendingIndex(int? value)
    {
        pendingIndex = value;
    }

    internal int Counter()
    {
        return counter;
    }

    internal void SetCounter(int value)
    {
        counter = value;
    }

    public PositionPair BuildPair()
    {
        // Captures only format and position; no other state goes into the pair.
        return new PositionPair(GetFormat(), GetPosition());
    }

    public void ApplyPair(PositionPair pair)
    {
        SetFormat(pair.First());
        SetPosition(pair.Second());
    }

    public void Reset(int index)
    {
        // Resets to the given index; serviceProvider, cursor and namedItems keep their values.
        SetPosition(new PositionValue(index));
        SetSettings(null);
        SetFormat(null);
        SetMargins(null);
        SetLayout(null);
        SetLocked(false);
        // The typed default here selects the CultureCode? overload and clears pendingItem; the
        // later default(int?) call clears pendingIndex.
        SetPendingIndex(default(CultureCode?));
        SetDirty(false);
        SetPendingIndex(default(int?));
        SetCounter(0);
    }
}
