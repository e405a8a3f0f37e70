/*
 * A tree node whose ranges are its children's ranges in child order, and which equals another
 * Node3 when EqualityHelper.ListsEqual finds their child lists equal.
 */
using System.Collections.Generic;

internal sealed class Node3 : EqualityHelper
{
    private readonly List<EqualityHelper> children;

    public override ItemKind4 GetKind()
    {
        return ItemKind4.JsonTree;
    }

    public List<EqualityHelper> GetChildren()
    {
        return children;
    }

    public override IEnumerable<IndexRange2> EnumerateRanges()
    {
        // Ranges are yielded lazily, one child's ranges after another.
        for (int i = 0; i < children.Count; i++)
        {
            foreach (IndexRange2 range in children[i].EnumerateRanges())
            {
                yield return range;
            }
        }
    }

    public override bool Equals(EqualityHelper other)
    {
        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // Any other kind of helper, or null, is unequal.
        Node3 jsonTable = other as Node3;
        if (jsonTable == null)
        {
            return false;
        }

        return EqualityHelper.ListsEqual<EqualityHelper>(GetChildren(), jsonTable.GetChildren());
    }
}
