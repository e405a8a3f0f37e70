/*
 * A list of strings that writes itself as "-", then each item followed by "_", then "." so
 * ["a","b"] becomes "-a_b_." and an empty list becomes "-.".
 */
using System.Collections.Generic;

#nullable enable

internal sealed partial class StringList : List<string>
{
    public StringList()
    {
    }

    
    internal void WriteTo(PostScriptWriter coalition)
    {
        coalition.Write("-");
        for (int i = 0; i < Count; i++)
        {
            coalition.Write(this[i]);
            coalition.Write("_");
        }
        coalition.Write(".");
    }
}
