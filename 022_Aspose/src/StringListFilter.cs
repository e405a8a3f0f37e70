using System.Collections.Generic;

/// <summary>
/// Filters enumeration items against a list of names.
/// </summary>
internal sealed class StringListFilter : TokenNavigator
{
    private List<string> filterNames;

    /// <summary>
    /// Initializes a new instance of the <see cref="StringListFilter"/> class.
    /// </summary>
    /// <param name="filterNames">The names to filter by.</param>
    public StringListFilter(List<string> filterNames)
    {
        this.filterNames = filterNames;
    }

    public override IEnumerable<EnumerationItem> Filter(EnumerationItem source, IEnumerable<EnumerationItem> items, FlagHolder flags)
    {
        foreach (EnumerationItem item in items)
        {
            if (filterNames.Contains((ap.afqy(item.tly()))))
                yield return item;
        }
    }
}
