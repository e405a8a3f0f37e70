/*
 * A color entry that holds three lists (indices, nodes, extras) and resolves its references
 * against a dictionary keyed by integer. LinkReferences looks up each key from cqzs and skips keys
 * that are absent. For each entry whose exact type is TreeNode, it records the key and lets that
 * node collect its children into this group. Equality needs the base entry to match and all three
 * lists to match.
 */
using System;
using System.Collections.Generic;

[TagAttribute]
internal sealed class ReferenceGroup : ColorEntry
{
    List<int> indices = new List<int>();
    List<ColorEntry> nodes = new List<ColorEntry>();
    List<ColorEntry> extras = new List<ColorEntry>();

    public List<int> GetIndices()
    {
        return indices;
    }

    public void SetIndices(List<int> value)
    {
        indices = value;
    }

    public List<ColorEntry> GetNodes()
    {
        return nodes;
    }

    public void SetNodes(List<ColorEntry> value)
    {
        nodes = value;
    }

    public List<ColorEntry> GetExtras()
    {
        return extras;
    }

    public void SetExtras(List<ColorEntry> value)
    {
        extras = value;
    }

    public override string __nd0c16804cceaaf90fd091a74()
    {
        return StringDecoder.DecodeString(312958228);
    }

    public void LinkReferences(Dictionary<int, ColorEntry> a)
    {
        int key = default;
        ColorEntry value = default;

        foreach (int index in cqzs())
        {
            key = index;
            if (!a.ContainsKey(key))
            {
                // A key missing from the dictionary is skipped without error.
                continue;
            }

            ColorEntry entry = a[key];
            value = entry;

            // This compares the exact runtime type, so subclasses of TreeNode are not matched.
            if (value.GetType() == typeof(TreeNode))
            {
                // The key is appended with no duplicate check, so calling LinkReferences again
                // adds the same keys a second time.
                GetIndices().Add(key);
                ((TreeNode)value).CollectChildren(a, this);
            }
        }
    }

    public override bool Equals(object a)
    {
        ReferenceGroup objB = default;
        if (!base.Equals(a))
        {
            return false;
        }

        objB = a as ReferenceGroup;

        if (objB == null)
        {
            return false;
        }

        return ColorEntry.cqzy(indices, objB.indices) && ColorEntry.cqzy(nodes, objB.nodes) && ColorEntry.cqzy(extras, objB.extras);
    }

    public override int GetHashCode()
    {
        // Only the base hash is used. Groups that are equal must also be equal at the base level,
        // so equal groups still produce equal hashes.
        return base.GetHashCode();
    }
}
