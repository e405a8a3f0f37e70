/*
 * Maps integer keys to integer arrays; ReadEntries takes one or two leading values as the key and
 * stores the rest, replacing any entry already under that key.
 */
using System;
using System.Collections.Generic;

internal sealed class BlockEntryTable
{
    private readonly Dictionary<int, int[]> entries;

    internal BlockEntryTable()
    {
        entries = new Dictionary<int, int[]>();
    }

    internal BlockEntryTable(BlockEntryTable other)
    {
        // The copied dictionary holds the same array references as the other table, so changing an
        // element of one array shows in both.
        entries = new Dictionary<int, int[]>(other.GetEntries());
    }

    internal int GetKeyBits()
    {
        return 32;
    }

    internal int GetValueBits()
    {
        return 32;
    }

    internal Dictionary<int, int[]> GetEntries()
    {
        return entries;
    }

    internal void ReadEntries(RenderState6 state, int[] values)
    {
        var keyLength = 1;
        if (state.GetCanvas().ebak() == 1)
        {
            keyLength = 2;
        }

        // An array shorter than the key clears the whole table, not only this entry.
        if (values.Length < keyLength)
        {
            entries.Clear();
            return;
        }

        var key = values[0];
        if (state.GetCanvas().ebak() == 1)
        {
            // With a two-value key, {0x12, 0x34, 7, 8} gives key 0x1234 and data {7, 8}.
            key = key << 8 | values[1];
        }

        var data = new int[values.Length - keyLength];
        Array.Copy(values, keyLength, data, 0, data.Length);
        if (entries.ContainsKey(key))
        {
            entries[key] = data;
        }
        else
        {
            entries.Add(key, data);
        }
    }
}
