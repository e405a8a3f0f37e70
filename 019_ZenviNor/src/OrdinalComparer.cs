using System;
using System.Collections;

///<exclude />
/// <summary>
///Provides methods to compare object that implement the <see cref="T:System.String"/> interface. An instance of this class can be passed to a <see cref="T:System.Array"/>'s or <see cref="T:System.Collection.Arraylist"/>'s Sort method to sort the array elements.
/// This method compares <see cref="T:System.String" /> objects by call String.CompareOrdinal method.
///</summary>
internal sealed class OrdinalComparer : IComparer
{
    /// <summary>The shared comparer instance.</summary>
    public static readonly IComparer Instance = new OrdinalComparer();

    /// <exclude />
    /// <summary>
    /// Returns result of objects comparison.
    /// </summary>
    /// <param name="a">First of objects to compare.</param>
    /// <param name="b">Second of objects to compare.</param>
    public int Compare(object a, object b)
    {
        // Both arguments are cast to string, so passing any other type throws
        // InvalidCastException; ordering follows UTF-16 code unit values, not culture rules.
        return string.CompareOrdinal((string) a, (string) b);
    }
}
