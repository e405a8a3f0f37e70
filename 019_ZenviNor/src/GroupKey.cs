/*
 * A key that pairs an item's index with a source value, and takes its start and end from that
 * item. It reports the Group kind. Equality requires the other object to be a GroupKey with the
 * same index and an equal source.
 */
using System.Collections.Generic;

internal sealed class GroupKey : EqualityHelper
{
    private readonly int index;

    private readonly InstanceValue source;

    public GroupKey(IndexedItem2 item, InstanceValue source)
        : base(item.GetStart(), item.GetEnd())
    {
        index = item.Index();
        this.source = source;
    }

    public override ItemKind4 GetKind()
    {
        return ItemKind4.Group;
    }

    public int GetIndex()
    {
        return index;
    }

    public InstanceValue GetSource()
    {
        return source;
    }

    public override IEnumerable<IndexRange2> __n57decdeb53b2ad117126ad6c()
    {
        // The first range yielded carries this key's index with -1 for both remaining values, and
        // every range from the source follows in its own order.
        yield return new IndexedItem2(GetIndex(), -1, -1);
        using (IEnumerator<IndexRange2> ranges = GetSource().__n57decdeb53b2ad117126ad6c().GetEnumerator())
            while (ranges.MoveNext())
            {
                IndexRange2 range = ranges.Current;
                yield return range;
            }
    }

    public override bool Equals(EqualityHelper other)
    {
        if (ReferenceEquals(this, other))
        {
            return true;
        }

        var key = other as GroupKey;
        if (key != null && GetIndex().Equals(key.GetIndex()))
        {
            return GetSource().Equals(key.GetSource());
        }

        return false;
    }
}
