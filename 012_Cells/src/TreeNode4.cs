/*
 * One node of a named tree holding child nodes, CategoryEntry attributes and an optional value,
 * which can write itself and its subtree as text. WriteTo emits an opening line, then each child
 * recursively in list order, then a closing line naming the node.
 */
using System.Collections;
using System.IO;

internal sealed class TreeNode4
{
    internal ArrayList subNodes = new ArrayList();

    internal ArrayList attributes = new ArrayList();

    internal static object emptyMarker;

    internal TreeNode4 parent;

    internal string name;

    internal bool showMarker;

    internal bool isHidden;

    internal bool isLocked;

    internal NodeValue nodeValue;

    internal int level;

    internal bool HasValue()
    {
        return nodeValue != null;
    }

    internal bool HasLevel()
    {
        return level > 0;
    }

    internal CategoryEntry FindAttribute(string key)
    {
        // Linear scan that returns the first attribute whose xxs equals key, or null when none
        // does.
        foreach (CategoryEntry attribute in attributes)
        {
            if (attribute.xxs.Equals(key))
            {
                return attribute;
            }
        }
        return null;
    }

    internal CategoryEntry FindLastAttributeWithFlag()
    {
        // Returns the first attribute whose xxv flag is set, scanning in list order, or null if
        // none is.
        foreach (CategoryEntry attribute in attributes)
        {
            if (attribute.xxv)
            {
                return attribute;
            }
        }
        return null;
    }

    internal void WriteTo(TextWriter writer)
    {
        string text = name;
        // Only the presence of nodeValue is written, as a suffix on the name; the value itself is
        // not output here.
        if (HasValue())
        {
            text += StringPool.Lookup(-187942693);
        }
        writer.Write(StringPool.Lookup(-187698629) + text);
        foreach (CategoryEntry attribute in attributes)
        {
            writer.Write(StringPool.Lookup(-187746057));
            attribute.xxz(writer);
        }
        if (showMarker)
        {
            writer.Write(StringPool.Lookup(-187942738));
        }
        writer.WriteLine(StringPool.Lookup(-187698678));
        foreach (TreeNode4 subNode in subNodes)
        {
            subNode.WriteTo(writer);
        }
        writer.WriteLine(StringPool.Lookup(-187698670) + name + StringPool.Lookup(-187698678));
    }
}
