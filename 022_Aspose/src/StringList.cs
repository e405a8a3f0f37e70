/*
 * List of strings whose AddItem forwards to List.Add, keeping duplicates and nulls.
 */
using System.Collections.Generic;

internal sealed class StringList : List<string>
{
    public StringList()
    {
    }

    public void AddItem(string item)
    {
        this.Add(item);
    }
}
