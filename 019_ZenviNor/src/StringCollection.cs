/*
 * Typed wrapper over CollectionBase that stores strings and reads them back by index, cast to
 * string.
 */
using System.Collections;

internal sealed class StringCollection : CollectionBase
{
    public void AddString(string value)
    {
        List.Add(value);
    }

    public string this[int index]
    {
        get
        {
            return (string)List[index];
        }
    }
}
