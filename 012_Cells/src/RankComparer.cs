/*
 * Orders OutlineRange items by amex ascending and places null first; on equal amex it compares the
 * first item's amew with the second's amev.
 */
using System.Collections;

internal sealed class RankComparer : IComparer
{
    int IComparer.Compare(object x, object y)
    {
        if (x == null)
        {
            return -1;
        }
        if (y == null)
        {
            return 1;
        }
        if (x == y)
        {
            return 0;
        }
        OutlineRange first = (OutlineRange)x;
        OutlineRange second = (OutlineRange)y;
        if (first.amex < second.amex)
        {
            return -1;
        }
        // Equal amex never yields 0 here: the result is 1 only when first.amew exceeds
        // second.amev, and -1 otherwise.
        if (first.amex == second.amex)
        {
            if (first.amew > second.amev)
            {
                return 1;
            }
            return -1;
        }
        return 1;
    }
}
