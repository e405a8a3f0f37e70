/// <summary>
/// Holds the repositories used while building the object model.
/// </summary>
internal sealed class ServiceHub
{
    /// <summary>
    /// Every store is readonly and only exposed by getter, so merging changes their contents but
    /// never swaps one store for another.
    /// </summary>
    private readonly NamedItemCollection namedItems;
    private readonly DocumentLoader documentLoader;
    private readonly IRepository<FluentResult> layouts;
    private readonly IRepository<ColorMapBase> menus;
    private readonly IRepository<ShapeBounds4> lists;
    private readonly IRepository<SpacingSettings> items;
    private readonly ThemeProvider theme;
    private readonly EntryCollection localization;

    /// <summary>
    /// Gets the layouts repository.
    /// </summary>
    internal IRepository<FluentResult> GetLayouts()
    {
        return layouts;
    }

    /// <summary>
    /// Gets the menus repository.
    /// </summary>
    internal IRepository<ColorMapBase> GetMenus()
    {
        return menus;
    }

    /// <summary>
    /// Gets the lists repository.
    /// </summary>
    internal IRepository<ShapeBounds4> GetLists()
    {
        return lists;
    }

    /// <summary>
    /// Gets the items repository.
    /// </summary>
    internal IRepository<SpacingSettings> GetItems()
    {
        return items;
    }

    /// <summary>
    /// Gets the theme.
    /// </summary>
    internal ThemeProvider GetTheme()
    {
        return theme;
    }

    /// <summary>
    /// Gets the localization entries.
    /// </summary>
    internal EntryCollection GetLocalization()
    {
        return localization;
    }

    /// <summary>
    /// Merges the repositories of another hub into this one.
    /// </summary>
    internal void MergeFrom(ServiceHub other)
    {
        // Null repositories on this hub are skipped, but other must not be null, since each of its
        // getters is called directly.
        GetLayouts()?.MergeFrom(other.GetLayouts());
        GetMenus()?.MergeFrom(other.GetMenus());
        GetTheme()?.MergeFrom(other.GetTheme());
        GetLists()?.MergeFrom(other.GetLists());
        GetItems()?.MergeFrom(other.GetItems());
        GetLocalization()?.MergeFrom(other.GetLocalization());
    }
}
