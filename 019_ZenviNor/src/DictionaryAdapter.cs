/*
 * Adapts IDictionary<T0, T1> to the generic dictionary serializer base. For writing, it counts and
 * enumerates entries, and a null dictionary counts as 0 with no entries. For reading, it creates a
 * Dictionary presized to the count, adds each entry to it, then returns that same object as the
 * result.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class DictionaryAdapter<T0, T1> : DictionarySerializer<T0, T1, IDictionary<T0, T1>>
{
    protected override int GetCount(IDictionary<T0, T1> a)
    {
        return (a != null) ? a.Count : 0;
    }

    protected override IEnumerable<KeyValuePair<T0, T1>> GetEntries(IDictionary<T0, T1> a)
    {
        if (a == null)
        {
            yield break;
        }

        foreach (KeyValuePair<T0, T1> entry in a)
        {
            yield return entry;
        }
    }

    protected override object CreateContainer(int a)
    {
        return new Dictionary<T0, T1>(a);
    }

    protected override void AddEntry(object a, T0 b, T1 c)
    {
        ((IDictionary<T0, T1>)a).Add(b, c);
    }

    protected override IDictionary<T0, T1> FinishContainer(object a)
    {
        return (IDictionary<T0, T1>)a;
    }
}
