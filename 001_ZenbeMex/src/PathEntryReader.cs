/*
 * Builds a PathEntryReader from a JsonReader by reading keys until ReadString returns null or an
 * unrecognised key appears. Each of the two recognised keys starts a fresh list and fills it with
 * SettingNode.ParseNode results until an empty node is returned, and that empty node is not kept.
 * An unrecognised key leads to Rewind and an early return, leaving the reader to the caller. A key
 * that never appears leaves its list null, and a repeated key replaces the earlier list.
 */
using System;
using System.Collections.Generic;

internal sealed class PathEntryReader
{
    private System.Collections.Generic.List<SettingNode> primaryEntries;
    private System.Collections.Generic.List<SettingNode> secondaryEntries;

    public PathEntryReader()
    {
    }

    internal static PathEntryReader ReadFrom(JsonReader reader)
    {
        PathEntryReader result = new PathEntryReader();
        for (String key = reader.ReadString(); key != null; key = reader.ReadString())
        {
            if (key == StringTable2.Lookup(-2076937128))
            {
                result.SetPrimaryEntries(new System.Collections.Generic.List<SettingNode>());
                for (SettingNode node = SettingNode.ParseNode(reader); !node.IsEmpty(); node = SettingNode.ParseNode(reader))
                {
                    result.GetPrimaryEntries().Add(node);
                }
            }
            else if (key == StringTable2.Lookup(-2076744592))
            {
                result.SetSecondaryEntries(new System.Collections.Generic.List<SettingNode>());
                for (SettingNode node = SettingNode.ParseNode(reader); !node.IsEmpty(); node = SettingNode.ParseNode(reader))
                {
                    result.GetSecondaryEntries().Add(node);
                }
            }
            else
            {
                reader.Rewind();
                return result;
            }
        }

        return result;
    }

    /// <summary>
    /// Null when the primary key never appeared in the input.
    /// </summary>
    internal System.Collections.Generic.List<SettingNode> GetPrimaryEntries()
    {
        return primaryEntries;
    }

    private void SetPrimaryEntries(System.Collections.Generic.List<SettingNode> entries)
    {
        primaryEntries = entries;
    }

    internal System.Collections.Generic.List<SettingNode> GetSecondaryEntries()
    {
        return secondaryEntries;
    }

    private void SetSecondaryEntries(System.Collections.Generic.List<SettingNode> entries)
    {
        secondaryEntries = entries;
    }
}
