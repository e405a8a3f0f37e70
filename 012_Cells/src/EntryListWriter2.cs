/*
 * Renders a name and its attribute entries as text: a pooled separator and the name held in ards,
 * then each entry's ajev and ajew wrapped in pooled strings, then a closing pooled string.
 * AcceptName appends this text to a string, and Accept appends the same text to the writer's
 * Prefix.
 */
using System.Collections;

internal sealed class EntryListWriter2 : TreeNode2
{
    internal ArrayList entries = new ArrayList();

    internal EntryListWriter2(string name)
    {
        ards = name;
    }

    internal override void AcceptName(ref string text)
    {
        text = text + StringPool.Lookup(-187698629) + ards;
        // Every element of entries must be an Attribute3, because any other object makes the
        // foreach cast throw.
        foreach (Attribute3 entry in entries)
        {
            text = text + StringPool.Lookup(-187746057) + entry.ajev + StringPool.Lookup(-187698685) + entry.ajew + StringPool.Lookup(-187751795);
        }
        text = text + StringPool.Lookup(-187696008);
    }

    internal override void Accept(StreamTextWriter writer)
    {
        writer.Prefix = writer.Prefix + StringPool.Lookup(-187698629) + ards;
        foreach (Attribute3 entry in entries)
        {
            writer.Prefix = writer.Prefix + StringPool.Lookup(-187746057) + entry.ajev + StringPool.Lookup(-187698685) + entry.ajew + StringPool.Lookup(-187751795);
        }
        writer.Prefix += StringPool.Lookup(-187696008);
    }
}
