/*
 * Base for elements holding an optional settings container and an optional list of marked items.
 * Both start null and are created on first use by AddItem and MergeSettings. The copy constructor
 * gives the new element its own settings container merged from the source's and its own copy of
 * the item list; parts that are null or empty in the source stay null. Subclasses supply a kind
 * byte and may override CreateContext.
 */
using System.Collections.Generic;

/// <summary>
/// Base of elements carrying settings and marked items.
/// </summary>
internal abstract class StyledElement
{
    private EntityContainer _settings;
    private List<PercentMarked> _items;

    internal abstract byte GetKind();

    protected StyledElement(StyledElement source)
    {
        // The source must be non-null; its settings are merged into a new container, so the two
        // elements do not share one.
        if (source.GetSettings() != null)
        {
            SetSettings(new EntityContainer());
            GetSettings().MergeFrom(source.GetSettings());
        }

        if (source.GetItems() != null && source.GetItems().Count > 0)
        {
            // The new list holds the same item references, so items are shared with the source,
            // but adding to one list leaves the other unchanged. An empty source list leaves items
            // null.
            SetItems(new List<PercentMarked>(source.GetItems()));
        }
    }

    internal EntityContainer GetSettings()
    {
        return _settings;
    }

    internal void SetSettings(EntityContainer value)
    {
        _settings = value;
    }

    internal List<PercentMarked> GetItems()
    {
        return _items;
    }

    private void SetItems(List<PercentMarked> value)
    {
        _items = value;
    }

    internal virtual BoundedDrawable2 CreateContext()
    {
        // Returns null unless a subclass overrides it, so callers must allow for no context.
        return null;
    }

    internal void AddItem(PercentMarked item)
    {
        if (GetItems() == null)
        {
            SetItems(new List<PercentMarked>());
        }

        GetItems().Add(item);
    }

    internal void MergeSettings(EntityContainer settings)
    {
        // The container is created on the first merge, so settings may be filled before any copy
        // or add.
        if (GetSettings() == null)
        {
            SetSettings(new EntityContainer());
        }

        GetSettings().FillFrom(settings);
    }
}
