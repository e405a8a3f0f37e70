/*
 * Turns item values into ranges and hands each range to a writer. Runs of equal non-null values
 * under one key become [start, end) ranges. Per-item values found under several flags are grouped
 * so each distinct value carries the OR of its flags. Ranges are sorted when a comparer is given,
 * then written in order through uDa1RIb.
 */
using ZenbeMex;
using System;
using System.Collections.Generic;

internal static class ValueRangeEmitter
{
    private static readonly IComparer<pDa> DefaultComparer = new rDa();

    internal static void EmitRanges(Acb items, int key, bDa context, uDa writer)
    {
        // No comparer is passed, so ranges are written in the order AddRanges produced them.
        Emit(CollectRanges(items, key), context, writer, null);
    }

    internal static void EmitGrouped(bwa item, bDa context, uDa writer)
    {
        EmitGrouped(item, context, writer, DefaultComparer);
    }

    internal static void EmitGrouped(bwa item, bDa context, uDa writer, IComparer<pDa> comparer)
    {
        xf<object> flagsByValue = CollectFlagsByValue(item, context, writer);
        List<pDa> list = new List<pDa>();
        xf<object>.akw enumerator = flagsByValue.w();
        while (enumerator.d())
        {
            // Each distinct value becomes a range from 0 to 0, tagged with its combined flag mask.
            list.Add(new pDa(0, 0, (nDa)enumerator.i(), enumerator.h()));
        }
        Emit(list, context, writer, comparer);
    }

    internal static void EmitGroupedRanges(Acb items, bDa context, uDa writer)
    {
        EmitGroupedRanges(items, context, writer, DefaultComparer);
    }

    internal static void EmitGroupedRanges(Acb items, bDa context, uDa writer, IComparer<pDa> comparer)
    {
        List<qY> list = new List<qY>();
        nDa allFlags = (nDa)0;
        for (int i = 0; i < items.d(); i++)
        {
            xf<object> flagsByValue = CollectFlagsByValue(items[i], context, writer);
            qY row = new jbb();
            xf<object>.akw enumerator = flagsByValue.w();
            while (enumerator.d())
            {
                row.Df1RIs(enumerator.i(), enumerator.h());
                // allFlags gathers every mask seen across all items and sets the upper bound of
                // the key loop below.
                allFlags = (nDa)((int)allFlags | enumerator.i());
            }
            list.Add(row);
        }
        List<pDa> list2 = new List<pDa>();
        // Every integer from 0 through allFlags is scanned as a key. For example, masks 2 and 8
        // give allFlags 10, so keys 0 through 10 are tried, and keys whose values are null in
        // every row add nothing.
        for (nDa flag = (nDa)0; (int)flag <= (int)allFlags; flag = (nDa)((int)flag + 1))
        {
            AddRanges<qY>(list2, list, (int)flag);
        }
        Emit(list2, context, writer, comparer);
    }

    private static void Emit(List<pDa> ranges, bDa context, uDa writer, IComparer<pDa> comparer)
    {
        if (comparer != null)
        {
            ranges.Sort(comparer);
        }
        foreach (pDa item in ranges)
        {
            writer.uDa1RIb(context, item.e(), item.f(), item.g(), item.h());
        }
    }

    private static List<pDa> CollectRanges(Acb items, int key)
    {
        List<pDa> list = new List<pDa>();
        AddRanges<qY>(list, items, key);
        return list;
    }

    /// <summary>
    /// Splits items into runs of equal value for the key; each range is [start, end) and null runs
    /// are skipped. For values A,A,B,null,B it adds (0,2,A), (2,3,B), (4,5,B). An empty sequence
    /// adds nothing.
    /// </summary>
    private static void AddRanges<T>(IList<pDa> ranges, IEnumerable<T> items, int key) where T : qY
    {
        List<T> list = new List<T>(items);
        if (list.Count == 0)
        {
            return;
        }
        object obj = ((Df)list[0])[key];
        int num = 0;
        for (int i = 1; i < list.Count; i++)
        {
            object objB = ((Df)list[i])[key];
            if (!object.Equals(obj, objB))
            {
                if (obj != null)
                {
                    ranges.Add(new pDa(num, i, (nDa)key, obj));
                }
                obj = objB;
                num = i;
            }
        }
        // Closes the final run, which the loop itself never emits.
        if (obj != null)
        {
            ranges.Add(new pDa(num, list.Count, (nDa)key, obj));
        }
    }

    private static xf<object> CollectFlagsByValue(bwa item, bDa context, uDa writer)
    {
        xf<object> flagsByValue = new xf<object>();
        // Six flags are probed per item, and a value found under several flags ends with one entry
        // holding all their bits.
        AddFlag(flagsByValue, item, context, (nDa)2, writer);
        AddFlag(flagsByValue, item, context, (nDa)8, writer);
        AddFlag(flagsByValue, item, context, (nDa)1, writer);
        AddFlag(flagsByValue, item, context, (nDa)4, writer);
        AddFlag(flagsByValue, item, context, (nDa)32, writer);
        AddFlag(flagsByValue, item, context, (nDa)16, writer);
        return flagsByValue;
    }

    private static void AddFlag(xf<object> flagsByValue, bwa item, bDa context, nDa flag, uDa writer)
    {
        // The writer maps the flag to an index for this context, and the item's value at that
        // index is read, with null values skipped.
        int num = writer.uDa1RIa(context, flag);
        object obj = item.e(num);
        if (obj == null)
        {
            return;
        }
        int num2 = flagsByValue[obj];
        // When xf<object>.F reports the stored number as unset, the mask restarts at 0. For
        // example, a value found under flags 2 and 8 ends with mask 10.
        if (xf<object>.F(num2))
        {
            num2 = 0;
        }
        num2 |= (int)flag;
        flagsByValue[obj] = num2;
    }
}
