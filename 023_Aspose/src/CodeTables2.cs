/*
 * Builds four static dictionaries keyed by level 0 to 100: intra and inter entry tables, plus for
 * each a cost that is the sum of that table's dyd values. The static constructor fills them once
 * before any member is used. Each setter replaces a whole dictionary reference, so later getters
 * return the replacement, not the built tables.
 */
using System.Collections.Generic;

internal static class CodeTables2
{
    public static Dictionary<int, EntryItem> IntraTables = new Dictionary<int, EntryItem>();
    public static Dictionary<int, EntryItem> InterTables = new Dictionary<int, EntryItem>();

    public static Dictionary<int, int> IntraCosts = new Dictionary<int, int>();
    public static Dictionary<int, int> InterCosts = new Dictionary<int, int>();

    static CodeTables2()
    {
        BuildTables();
    }
    public static Dictionary<int, EntryItem> GetIntraTables()
    {
        return IntraTables;
    }

    public static void SetIntraTables(Dictionary<int, EntryItem> d)
    {
        IntraTables = d;
    }

    public static Dictionary<int, EntryItem> GetInterTables()
    {
        return InterTables;
    }

    public static void SetInterTables(Dictionary<int, EntryItem> d)
    {
        InterTables = d;
    }

    public static Dictionary<int, int> GetIntraCosts()
    {
        return IntraCosts;
    }

    public static void SetIntraCosts(Dictionary<int, int> d)
    {
        IntraCosts = d;
    }

    public static Dictionary<int, int> GetInterCosts()
    {
        return InterCosts;
    }

    public static void SetInterCosts(Dictionary<int, int> d)
    {
        InterCosts = d;
    }

    private static void BuildTables()
    {
        for (int i = 0; i <= 100; i++)
        {
            InterTables[i] = EntryItem.d((byte)0, ScanKind.u, JpegEncoderOptions.niy(i), true);
            IntraTables[i] = EntryItem.d((byte)1, ScanKind.n, JpegEncoderOptions.niy(i), true);
            // Each key is set to zero before the sum, because the += below needs the key to exist
            // already.
            IntraCosts[i] = 0;
            InterCosts[i] = 0;
            // Both sums loop to the intra table's dyd length, so the inter table's dyd must be at
            // least that long.
            for (int j = 0; j < IntraTables[i].dyd.Length; j++)
            {
                IntraCosts[i] += IntraTables[i].dyd[j];
                InterCosts[i] += InterTables[i].dyd[j];
            }
        }
    }
}
