/*
 * Singleton comparer that casts both arguments to string and orders them by ordinal character
 * codes.
 */
using System.Collections;

internal sealed class OrdinalStringComparer : IComparer
{
    private OrdinalStringComparer()
    {
    }

    public static readonly IComparer Instance = new OrdinalStringComparer();

    public int Compare(object x, object y)
    {
        return string.CompareOrdinal((string)x, (string)y);
    }
}
