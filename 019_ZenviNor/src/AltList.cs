/*
 * Keeps SymbolEntry2 items in a list and returns the first one whose GetName matches a given name
 * ignoring case, or null if none does.
 */
using System.Collections.Generic;

internal sealed class AltList : List<SymbolEntry2>
{
    public SymbolEntry2 FindByName(string name)
    {
        SymbolEntry2 result = null;

        for (int i = 0; i < Count; i++)
        {
            if (string.Compare(this[i].GetName(), name, true) == 0)
            {
                result = this[i];
                break;
            }
        }

        return result;
    }
}
