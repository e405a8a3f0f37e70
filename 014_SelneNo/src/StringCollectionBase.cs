/*
 * Keeps a serialized list of names, and GetNames returns that same list rather than a copy.
 */
using System.Collections.Generic;

internal class StringCollectionBase : INameProvider2
{
    [Serialized]
    protected List<string> items = new List<string>();

    public StringCollectionBase()
    {
    }

    public virtual IList<string> GetNames()
    {
        return items;
    }
}
