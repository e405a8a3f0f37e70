/*
 * Resolves glyph entries through two tables. Register stores an entry under its own id, and Alias
 * makes an index point at an entry that is already registered. Index lookups try the index itself,
 * then the alias indices the filters collect. The OrDefault methods finally fall back to the
 * default entry.
 */
using System.Collections.Generic;

internal sealed class StyleMap
{
    public StyleMap(int capacity)
    {
        byIndex = new IndexedList<GlyphEntry>(capacity);
        byId = new IndexedList<GlyphEntry>(capacity);
    }

    /// <summary>
    /// Alias indices are tried in the order the filters add them, and the first non-null entry
    /// wins. Returns null when nothing matches.
    /// </summary>
    public GlyphEntry FindStyle(int index)
    {
        GlyphEntry entry = ByIndex()[index];
        if (entry != null)
        {
            return entry;
        }

        IntList aliases = CollectAliases(index);

        int position;
        for (position = 0; position < aliases.Count(); position++)
        {
            entry = ByIndex()[aliases[position]];
            if (entry != null)
            {
                return entry;
            }
        }
        return null;
    }

    public GlyphEntry FindStyleOrDefault(int index)
    {
        GlyphEntry entry = FindStyle(index);
        if (entry != null)
        {
            return entry;
        }
        return DefaultStyle();
    }

    /// <summary>
    /// If there is no match and no default entry, this dereferences null and throws.
    /// </summary>
    public int GetKey(int index)
    {
        return FindStyleOrDefault(index).GetId();
    }

    /// <summary>
    /// Checks the index and its aliases but never the default entry.
    /// </summary>
    public bool HasStyleOrDefault(int index)
    {
        return HasStyle(index, true);
    }

    public bool HasStyle(int index, bool useAliases)
    {
        if (useAliases)
        {
            return FindStyle(index) != null;
        }
        return ByIndex()[index] != null;
    }

    private IntList CollectAliases(int index)
    {
        var result = new IntList();
        foreach (StyleFilter filter in filters)
        {
            filter.Collect(index, result);
        }
        return result;
    }

    public GlyphEntry GetByIndex(int id)
    {
        return ById()[id];
    }

    public GlyphEntry GetOrDefault(int id)
    {
        GlyphEntry entry = GetByIndex(id);
        if (entry == null)
        {
            return DefaultStyle();
        }
        return entry;
    }

    public void Register(GlyphEntry entry)
    {
        ById()[entry.GetId()] = entry;
    }

    /// <summary>
    /// The entry found under id is dereferenced, so it must be registered first. Only the first
    /// alias sets the entry's own alias. Example: Alias(5, 7) then Alias(9, 7) maps both indices to
    /// entry 7, whose alias stays 5.
    /// </summary>
    public void Alias(int index, int id)
    {
        GlyphEntry entry = ById()[id];
        ByIndex()[index] = entry;
        if (entry.GetAlias() == 0)
        {
            entry.SetAlias(index);
        }
    }

    public GlyphEntry DefaultStyle()
    {
        return defaultStyle;
    }

    public void SetDefault(GlyphEntry entry)
    {
        defaultStyle = entry;
    }

    public IndexedList<GlyphEntry> ById()
    {
        return byId;
    }

    public IndexedList<GlyphEntry> ByIndex()
    {
        return byIndex;
    }

    internal List<StyleFilter> Filters()
    {
        return filters;
    }

    internal void SetFilters(List<StyleFilter> value)
    {
        filters = value;
    }

    private GlyphEntry defaultStyle;
    private readonly IndexedList<GlyphEntry> byId;
    private readonly IndexedList<GlyphEntry> byIndex;
    private List<StyleFilter> filters = new List<StyleFilter>();
}
