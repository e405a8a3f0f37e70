/*
 * List of strings whose AddItem simply forwards to List.Add.
 */
using System.Collections.Generic;

internal sealed class StringList2 : List<string>
{
    public void AddItem(string item)
    {
        Add(item);
    }
}
