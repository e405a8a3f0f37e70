/*
 * Bubble-sorts a list of IPointSet in place and reports whether every adjacent pair compared
 * during the sort satisfied IsSubsetOf. Each method makes n(n-1)/2 comparisons, for example 3 for
 * three items. Items swap only on a strictly greater comparison, so equal items keep their order.
 */
using System.Collections.Generic;

internal static class ElementSorter
{
    /// <summary>
    /// Pairs where the left item is a subset of the right are ordered by Origin().GetKey(). All
    /// other pairs are ordered by Origin().GetName() and clear the result. Empty and one-item lists
    /// return true.
    /// </summary>
    public static bool SortByKey(List<IPointSet> items)
    {
        bool result = true;
        for (int i = 0; i < items.Count; i++)
        {
            for (int j = 0; j < items.Count - 1 - i; j++)
            {
                if (items[j].IsSubsetOf(items[j + 1]))
                {
                    if (items[j].Origin().GetKey()
                            .CompareTo(items[j + 1].Origin().GetKey()) > 0)
                    {
                        IPointSet value = items[j];
                        items[j] = items[j + 1];
                        items[j + 1] = value;
                    }
                }
                else
                {
                    if (items[j].Origin().GetName()
                            .CompareTo(items[j + 1].Origin().GetName()) > 0)
                    {
                        IPointSet value2 = items[j];
                        items[j] = items[j + 1];
                        items[j + 1] = value2;
                    }

                    result = false;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Both branches order by name here, so the subset test only decides the returned flag.
    /// </summary>
    public static bool SortByName(List<IPointSet> items)
    {
        bool result = true;
        for (int i = 0; i < items.Count; i++)
        {
            for (int j = 0; j < items.Count - 1 - i; j++)
            {
                if (items[j].IsSubsetOf(items[j + 1]))
                {
                    if (items[j].Origin().GetName()
                            .CompareTo(items[j + 1].Origin().GetName()) > 0)
                    {
                        IPointSet value = items[j];
                        items[j] = items[j + 1];
                        items[j + 1] = value;
                    }
                }
                else
                {
                    if (items[j].Origin().GetName()
                            .CompareTo(items[j + 1].Origin().GetName()) > 0)
                    {
                        IPointSet value2 = items[j];
                        items[j] = items[j + 1];
                        items[j + 1] = value2;
                    }

                    result = false;
                }
            }
        }

        return result;
    }
}
