/*
 * Stores ConditionRule objects in a CollectionBase list. AddNew builds a rule from two integers
 * and a string and returns its position; the indexer reads rules back by casting.
 */
using System.Collections;

internal sealed class ItemCollection18 : CollectionBase
{
    internal void Add(ConditionRule rule)
    {
        InnerList.Add(rule);
    }

    [System.Runtime.CompilerServices.IndexerName("Item"), System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public ConditionRule this[int index]
    {
        get
        {
            return (ConditionRule) InnerList[index];
        }
    }

    public int AddNew(int first, int second, string text)
    {
        return InnerList.Add(new ConditionRule { cbmz = first, cbna = second, cbnb = text });
    }
}
