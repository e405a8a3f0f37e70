/// <summary>
/// Gives each distinct string a stable index in the order it was first added. Adding a duplicate
/// returns the index it already has, so "x", "y", "x" give 0, 1, 0. With addDefault, the default
/// string takes index 0.
/// </summary>
internal sealed class StringIndexTable
{
    private readonly System.Collections.Generic.List<string> entries = new System.Collections.Generic.List<string>();

    internal StringIndexTable( bool addDefault )
    {
        if (addDefault)
        {
            this.GetOrAddIndex(iEb.i(-612897759));
        }
    }

    internal int GetOrAddIndex( string value )
    {
        if (value == null)
        {
            throw new System.ArgumentNullException(iEb.i(-612541284));
        }

        int index = entries.IndexOf(value);
        if (index == -1)
        {
            entries.Add(value);
            return entries.Count - 1;
        }
        return index;
    }

    [System.Runtime.CompilerServices.IndexerName("a")]
    internal string this[int index]
    {
        get
        {
            // An index at or past the count returns the default string. A negative index still
            // throws from the list.
            if (index >= this.GetCount())
            {
                return iEb.i(-612897759);
            }
            return entries[index];
        }
    }

    internal int GetCount()
    {
        return entries.Count;
    }
}
