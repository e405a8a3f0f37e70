/*
 * A list of strings whose AddItem appends one value, nulls included.
 */
using System.Collections.Generic;

internal sealed partial class StringList : List<string>
{
    public void AddItem(string image)
    {
        this.Add(image);
    }
}
