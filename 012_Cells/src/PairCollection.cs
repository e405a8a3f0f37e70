/*
 * Holds ValuePair5 items in list order; both add methods append a pair and return its zero-based
 * index.
 */
using System.Collections;
using System.Diagnostics;

internal sealed class PairCollection : CollectionBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ValuePair5 this[int index] => (ValuePair5)base.InnerList[index];

    public int AddPair(int first, int second)
    {
        ValuePair5 value = new ValuePair5(first, second);
        base.InnerList.Add(value);
        return base.Count - 1;
    }

    internal int AddItem(ValuePair5 pair)
    {
        base.InnerList.Add(pair);
        return base.InnerList.Count - 1;
    }
}
