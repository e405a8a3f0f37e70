/// <summary>
/// Holds six collections (texts, items, pages, sections, options and layout) behind read-only
/// getters. MergeFrom merges each of another instance's collections into the matching one here, in
/// the order texts, items, options, pages, sections, layout. It skips any collection this instance
/// does not hold.
/// </summary>
internal sealed class ResourceCollections
{
    private readonly ICollectionSource<ParagraphSource> texts;
    private readonly ICollectionSource<ArrayMapper> items;
    private readonly ICollectionSource<PageItem> pages;
    private readonly ICollectionSource<TableItem> sections;
    private readonly EntityRequest options;
    private readonly VersionedRecordList layout;

    internal ICollectionSource<ParagraphSource> GetTexts()
    {
        return texts;
    }

    internal ICollectionSource<ArrayMapper> GetItems()
    {
        return items;
    }

    internal ICollectionSource<PageItem> GetPages()
    {
        return pages;
    }

    internal ICollectionSource<TableItem> GetSections()
    {
        return sections;
    }

    internal EntityRequest GetOptions()
    {
        return options;
    }

    internal VersionedRecordList GetLayout()
    {
        return layout;
    }

    /// <summary>
    /// When a local collection is null, the ?. operator also skips evaluating the other instance's
    /// getter for that collection.
    /// </summary>
    internal void MergeFrom(ResourceCollections other)
    {
        GetTexts()?.Merge(other.GetTexts());
        GetItems()?.Merge(other.GetItems());
        GetOptions()?.Merge(other.GetOptions());
        GetPages()?.Merge(other.GetPages());
        GetSections()?.Merge(other.GetSections());
        GetLayout()?.Merge(other.GetLayout());
    }
}
