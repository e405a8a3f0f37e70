using System;

using System.Collections.Generic;

internal sealed class CloneableList : List<TypedItemList>, ICloneable
{
    public CloneableList()
    {
    }

    /// <summary>
    /// Creates a shallow copy of the list.
    /// </summary>
    /// <returns>The copy.</returns>
    public object Clone()
    {
        var result = new CloneableList();
        foreach (var current in this)
        {
            result.Add(current);
        }

        return result;
    }
}
