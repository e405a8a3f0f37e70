/*
 * Holds a page cache item's settings as plain get/set pairs, keeps a live list of templates, and
 * builds two objects lazily on first request: a provider handle from the target's afir() result
 * and a template named after this item.
 */
using System.Collections.Generic;

internal sealed class PageCacheItem : NamedReference2
{
    private ProviderHandle provider;
    private string label;
    private ItemOptions options;
    private string source;
    private string format;
    private string style;
    private ItemStatus status;
    private ItemTemplate template;
    /// <summary>
    /// Readonly, so this list instance is kept for the item's whole life and callers edit it in
    /// place.
    /// </summary>
    private readonly List<ItemTemplate> templates = new List<ItemTemplate>();

    public PageCacheItem(CacheContext context) : base(context)
    {
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public ItemOptions GetOptions()
    {
        return options;
    }

    public void SetOptions(ItemOptions value)
    {
        options = value;
    }

    public string GetSource()
    {
        return source;
    }

    public void SetSource(string value)
    {
        source = value;
    }

    public string GetFormat()
    {
        return format;
    }

    public void SetFormat(string value)
    {
        format = value;
    }

    public string GetStyle()
    {
        return style;
    }

    public void SetStyle(string value)
    {
        style = value;
    }

    public ItemStatus GetStatus()
    {
        return status;
    }

    public void SetStatus(ItemStatus value)
    {
        status = value;
    }

    public IList<ItemTemplate> GetTemplates()
    {
        // Returns the field itself, not a copy.
        return templates;
    }

    public ProviderHandle GetProvider()
    {
        if (provider == null)
        {
            // Created only while the field is null; later calls return the same handle.
            provider = new ProviderHandle(GetTarget().afir());
        }
        return provider;
    }

    public ItemTemplate GetTemplate()
    {
        if (template == null)
        {
            // Kept in its own field and not added to the templates list.
            template = new ItemTemplate(container);
            // The name is set only here, so a later rename of this item is not passed on.
            template.SetName(GetName());
        }
        return template;
    }
}
