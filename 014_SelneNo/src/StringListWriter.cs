/*
 * Writes each item to the target in brackets after an indent; an empty list writes only the indent
 * and "[]".
 */
using System.Collections.Generic;

internal sealed class StringListWriter : List<string>
{
    internal void WriteItems(ActionTarget target)
    {
        target.bfek("        [");
        for (int index = 0; index < Count; index++)
        {
            target.bfek(base[index]);
            target.bfek("] [");
        }
        target.bfek("]");
    }
}
