using System.Collections.Generic;

/// <summary>
/// Holds a list of point list holders
/// </summary>
internal sealed class EntryListHolder2
{
    /// <summary>
    /// List of entries
    /// </summary>
    private List<PointListHolder> entries;

    /// <summary>
    /// Initializes an instance of <see cref="EntryListHolder2"/>
    /// </summary>
    /// <param name="list">List to work with</param>
    public EntryListHolder2(List<PointListHolder> list)
    {
        this.SetEntries(list);
    }

    /// <summary>
    /// Returns the held list
    /// </summary>
    /// <returns>The list of entries</returns>
    public List<PointListHolder> GetEntries()
    {
        EntryListHolder2 self = this;
        List<PointListHolder> result = self.entries;
        return result;
    }

    /// <summary>
    /// Sets the list for the instance
    /// </summary>
    /// <param name="entries">List to set</param>
    private void SetEntries(List<PointListHolder> entries)
    {
        this.entries = entries;
    }
}
