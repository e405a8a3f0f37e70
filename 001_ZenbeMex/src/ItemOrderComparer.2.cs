/*
 * Orders FormatEntry objects by owner ascending, then by layout descending. For example, layouts
 * 2 and 5 give 5 - 2 = 3, which puts the entry with layout 5 first.
 */
using System.Collections;

internal sealed class ItemOrderComparer : IComparer
{
    /// <summary>
    /// Compares two FormatEntry objects.
    /// </summary>
    /// <param name="obj1">FormatEntry to compare to.</param>
    /// <param name="obj2">FormatEntry to compare with.</param>
    /// <returns>Comparison Status (less, equal, more)</returns>
    int IComparer.Compare(object obj1, object obj2)
    {
        var elem1 = obj1 as FormatEntry;
        var elem2 = obj2 as FormatEntry;

        if (elem1.GetOwner() != elem2.GetOwner())
        {
            // Owner values are compared by subtraction of their integer values, so owners 1 and 4
            // give -3.
            return (int)elem1.GetOwner() - (int)elem2.GetOwner();
        }
        return (short)elem2.GetLayout() - (short)elem1.GetLayout();
    }
}
