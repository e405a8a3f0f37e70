/*
 * Adapts IList<T0> to CollectionSerializer2. A null list counts as zero items and yields nothing
 * when written. Reading builds a List<T0> presized to the count, appends each item in turn and
 * returns that same list.
 */
using System.Collections.Generic;

internal sealed class ListSerializer<T0> : CollectionSerializer2<T0, IList<T0>>
{
    protected override int GetCount(IList<T0> a)
    {
        if (a == null)
        {
            return 0;
        }

        return a.Count;
    }

    protected override IEnumerable<object> GetItems(IList<T0> a)
    {
        if (a == null)
        {
            yield break;
        }

        foreach (T0 item in a)
        {
            yield return item;
        }
    }

    protected override object CreateCollection(int a)
    {
        return new List<T0>(a);
    }

    protected override void AddItem(object a, T0 b)
    {
        ((List<T0>)a).Add(b);
    }

    protected override IList<T0> FinishCollection(object a)
    {
        return (List<T0>)a;
    }
}
