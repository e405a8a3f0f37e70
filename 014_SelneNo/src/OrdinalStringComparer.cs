/*
 * Orders strings by ordinal character codes through the non-generic IComparer; non-string
 * arguments make the cast throw.
 */
using System.Collections;

internal sealed class OrdinalStringComparer : IComparer
{
    public static readonly System.Collections.IComparer Instance = new OrdinalStringComparer();

    public int Compare(object x, object y)
    {
        return string.CompareOrdinal((string)x, (string)y);
    }
}
