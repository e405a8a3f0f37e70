using System.Collections.Generic;

/// <summary>
/// List of names
/// </summary>
internal class NameCollection : IStringListProvider
{
    protected List<string> entries = new List<string>();

    public NameCollection()
    {
    }

    /// <summary>
    /// Gets the names.
    /// </summary>
    public virtual IList<string> ListNames()
    {
        return entries;
    }
}
