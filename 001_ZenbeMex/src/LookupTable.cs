/*
 * Keeps a private map from ItemKey2 to ExpressionPair. The map is built either by copying another
 * dictionary or by converting each element of an ItemList or AlgorithmParameters with
 * ExpressionPair.From and keying it by GetFirst(). ToDictionary returns a fresh copy, so callers
 * cannot change the stored map.
 */
using System.Collections.Generic;

internal sealed class LookupTable
{
    private readonly IDictionary<ItemKey2, ExpressionPair> entries;

    public LookupTable(IDictionary<ItemKey2, ExpressionPair> d)
    {
        entries = new Dictionary<ItemKey2, ExpressionPair>(d);
    }

    public LookupTable(ItemList d)
    {
        entries = new Dictionary<ItemKey2, ExpressionPair>(d.Count);
        for (int index = 0; index != d.Count; index++)
        {
            ExpressionPair pair = ExpressionPair.From(d[index]);
            // Dictionary.Add throws ArgumentException when two elements give the same first key.
            entries.Add(pair.GetFirst(), pair);
        }
    }

    public LookupTable(AlgorithmParameters d)
    {
        entries = new Dictionary<ItemKey2, ExpressionPair>(d.Count);
        for (int index = 0; index != d.Count; index++)
        {
            ExpressionPair pair = ExpressionPair.From(d[index]);
            entries.Add(pair.GetFirst(), pair);
        }
    }

    public IDictionary<ItemKey2, ExpressionPair> ToDictionary()
    {
        return new Dictionary<ItemKey2, ExpressionPair>(entries);
    }
}
