/*
 * Adds a name-value pair, honoring an overwrite flag, and lists all entries.
 */
using System.Collections.Generic;

internal interface IPropertyBag2
{
    FormatState2 Add(string name, string value, bool overwrite);

    IList<FormatState2> GetAll();
}
